/*
 * Guides the player inside the ship reward popup toward the reward named by the trigger's
 * gotoShipRewardId. It asks the window for that reward's goto node, records the id in ExtraData,
 * and completes at once when the node's hadGo flag is false. When hadGo is true, the step stays
 * open and freezes the popup's reward list. MainView remembers the window so StepComplete or
 * StepEnd can re-enable scrolling.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using System;using FairyGUI;
using QuavoLin.NotificationCenter;

public class SpaceShipRewardPopupGotoItem2Step : NPCGuideStep {
    private SpaceShipRewardPopupWindow MainView;

    public SpaceShipRewardPopupGotoItem2Step() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        SpaceShipRewardPopupWindow window = this.GetTopWindow<SpaceShipRewardPopupWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }

        int rewardId = this.GuideData.TriggerConfig.intValue("gotoShipRewardId", 0);
        Dictionary<string, object> node = window.GuideGotoNode(rewardId);
        // A null node ends the step before anything is written to ExtraData.
        if(node == null) {
            this.StepEnd();
            return;
        }

        // The id is written before the hadGo check, so later steps can read it on both paths.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("spaceShipRewardId",rewardId);
        bool hadGo = node.boolValue("hadGo",false);
        if(!hadGo) {
            this.StepComplete();
            return;
        }
        MainView = window;
        GList glist = window.MainNode.m_rewardNode.m_rewardListNode.m_list;
        if(this.CheckListHadScrollPane(glist) ) {
            glist.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect() {
        if(MainView != null) {
            GList glist = MainView.MainNode.m_rewardNode.m_rewardListNode.m_list;

            if(this.CheckListHadScrollPane(glist) ) {
                glist.scrollPane.touchEffect = true;
            }
        }
    }

	public override void StepComplete() {
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd() {
        RestListTouchEffect();

        base.StepEnd();
    }
}
