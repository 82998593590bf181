/*
 * Runs an NPC guide step over the spaceship reward popup. StepProcess looks up the goto config for
 * the spaceShipRewardId held in ExtraData. It ends the step when the popup or that config is
 * missing, and completes it at once when hadGo is false. Otherwise it disables touch scrolling on
 * the reward list while the step waits.
 */
using UnityEngine;
using System.Timers;
using QuavoLin.NotificationCenter;
using FyberPlugin;
using BestHTTP;
using QuavoLin;
using FairyGUI;

/// <summary>
/// SpaceShip奖励前往特定物品引导
/// </summary>
public class SpaceShipRewardPopupGotoItemStep : NPCGuideStep
{
    public SpaceShipRewardPopupGotoItemStep() {
    }

    public override void StepProcess()
    {
        base.StepProcess();
        SpaceShipRewardPopupWindow popupWindow = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (popupWindow == null) {
            StepEnd();
            return;
        }
        // A missing reward id reads as 0 and is still passed to GuideGotoNode.
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        var gotoConfig = popupWindow.GuideGotoNode(spaceShipRewardId);
        if (gotoConfig == null) {
            StepEnd();
            return;
        }
        // When hadGo is false the step completes straight away and list scrolling is never locked.
        bool hadGo = DictionaryConvert.boolValue(gotoConfig, "hadGo", false);
        if (!hadGo) {
            StepComplete();
            return;
        }
        
        // Scrolling is locked only when the step actually waits, and it is restored in both
        // StepComplete and StepEnd.
        GList listNode = popupWindow.MainNode.m_rewardNode.m_rewardListNode.m_list;
        if (CheckListHadScrollPane(listNode)) {
            listNode.scrollPane.touchEffect = false;
        }
    }

    /// <summary>
    /// Looks the popup up again rather than keeping a reference; if it has already closed, there is
    /// nothing to restore.
    /// </summary>
    private void RestListTouchEffect() {
        SpaceShipRewardPopupWindow popupWindow = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (popupWindow != null) {
            GList listNode = popupWindow.MainNode.m_rewardNode.m_rewardListNode.m_list;
            if (CheckListHadScrollPane(listNode)) {
                listNode.scrollPane.touchEffect = true;
            }
        }
    }

    public override void StepComplete()
    {
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd()
    {
        RestListTouchEffect();
        base.StepEnd();
    }
}
