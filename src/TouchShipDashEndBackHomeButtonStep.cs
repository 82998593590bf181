/*
 * Points the gesture at the home button of the ship dash game-over window, with the button as both
 * gesture arguments. Like TouchGameOverBackHomeButtonStep, it hides the global gesture on the
 * hide-gestures notification, but only while it is the guiding step.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class TouchShipDashEndBackHomeButtonStep : NPCGuideStep {
    public TouchShipDashEndBackHomeButtonStep() : base() {
        NotificationCenter.Default.Register("GuideInHideGesturesNotification",this,(NotificationMessage msg) => {
            HideGesture();
        });
    }

    private void HideGesture() {
        bool isGuidingStep = this.IsGuidingStep();
        if(!isGuidingStep) {
            return;
        }
        GlobalController.Instance.HideGesture();
    }

    public override void StepProcess() {
        base.StepProcess();
        ShipDashGameOverWindow window = this.GetTopWindow<ShipDashGameOverWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }
        GObject node = window.MainNode.m_homeButton;

        this.SetGestures(node,node,null);
    }
}
