/*
 * Points the guide gesture at the area map's close button, with the button as both gesture
 * arguments. The step ends if GetTopWindow returns no area map window.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchAreaMapCloseButtonStep : NPCGuideStep {
    public TouchAreaMapCloseButtonStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }

        GObject node = window.MainNode.m_closeButton;

        this.SetGestures(node,node,null);
    }
}
