/*
 * Points the gesture at the close button of the info view window, using the button as both gesture
 * arguments. If no such window is found, the step ends.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchCloseButtounWithInfoWindowStep : NPCGuideStep {
    public TouchCloseButtounWithInfoWindowStep() : base() {

   }

    public override void StepProcess() {
        base.StepProcess();

        InfoViewMainWindow window = this.GetTopWindow<InfoViewMainWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }
        GObject node = window.MainNode.m_closeButton;

        this.SetGestures(node,node,null);
    }
}
