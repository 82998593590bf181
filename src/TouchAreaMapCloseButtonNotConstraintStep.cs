/*
 * Points the gesture at the area map close button. Unlike TouchAreaMapCloseButtonStep, it passes
 * the whole window rather than the button as the second gesture argument. It ends if the window is
 * missing.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchAreaMapCloseButtonNotConstraintStep : NPCGuideStep {
    public TouchAreaMapCloseButtonNotConstraintStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }

        GObject node = window.MainNode.m_closeButton;

        this.SetGestures(node,window,null);
    }
}
