/*
 * Points the gesture at the home button of the game-over window. A hide-gestures notification,
 * registered in the constructor, hides the global gesture, but only while this step is the guiding
 * one, so inactive instances ignore it.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class TouchGameOverBackHomeButtonStep : NPCGuideStep {
    public TouchGameOverBackHomeButtonStep() : base() {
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
        GameOverToFriendBossWindow window = this.GetTopWindow<GameOverToFriendBossWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }
        GObject node = window.MainNode.m_homeButton;

        this.SetGestures(node,node,null);
    }
}
