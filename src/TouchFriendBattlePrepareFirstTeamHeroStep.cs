/*
 * Points the gesture at the hero node of the first team in the friend battle preparation window,
 * using the node as both gesture arguments. The step ends when that window cannot be found.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchFriendBattlePrepareFirstTeamHeroStep : NPCGuideStep {
    public TouchFriendBattlePrepareFirstTeamHeroStep() : base() {

   }

    public override void StepProcess() {
        base.StepProcess();

        FriendBattlePrepareWindow window = this.GetTopWindow<FriendBattlePrepareWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }
        Desc_BattlePrepare.BigTeamNode teamNode = window.TeamMainNode.FirstTeamNode;
        GObject node = teamNode.m_heroNode;
        this.SetGestures(node, node, null);
    }
}
