/*
 * Points the gesture at the hero button inside the battle team node of the edu main view. The step
 * ends when GetEduMain returns null.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchEduHeroButtonStep : NPCGuideStep {
    public TouchEduHeroButtonStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        Desc_EduMain.UI_EduMainNode node = this.GetEduMain();
        if(node == null) {
            this.StepEnd();
            return;
        }

        GObject btn = node.m_battleTeamNode.m_heroButton;

        this.SetGestures(btn, btn, null);
    }
}
