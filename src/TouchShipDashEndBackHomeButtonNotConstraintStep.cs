/*
 * Points the gesture at the home button of the flight shoot end window. It passes the window
 * itself, not the button, as the second gesture argument. The step ends if that window is missing.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class TouchShipDashEndBackHomeButtonNotConstraintStep : NPCGuideStep {
    public TouchShipDashEndBackHomeButtonNotConstraintStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        FlightShootEndWindow window = this.GetTopWindow<FlightShootEndWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }
        GObject node = window.MainNode.m_homeButton;

        this.SetGestures(node, window, null);
    }
}
