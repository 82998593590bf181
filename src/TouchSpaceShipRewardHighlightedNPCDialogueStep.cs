/*
 * Highlights one reward cell in the top SpaceShipRewardPopupWindow, chosen by the
 * spaceShipRewardId in GuideData.ExtraData. Prepare turns off list touch scrolling, and both
 * completion and ending turn it back on. The gesture is placed only after the NPC text finishes.
 * Touch events stay blocked until then, and afterwards depend on the step's touchTargetComplete
 * config.
 */
using UnityEngine;
using System.Timers;
using QuavoLin.NotificationCenter;
using FyberPlugin;
using BestHTTP;
using QuavoLin;
using FairyGUI;

/// <summary>
/// 高亮SpaceShip奖励详情单元节点框NPC引导步骤
/// </summary>
public class TouchSpaceShipRewardHighlightedNPCDialogueStep : NPCGuideStep
{
    /// <summary>
    /// Gate returned by CanTouchEvent; it is false from prepare until ShowTextEndEvent sets it.
    /// </summary>
    private bool _canTouchEvent = false;
    public TouchSpaceShipRewardHighlightedNPCDialogueStep() {
    }

    public override void StepPrepare()
    {
        // Reset before the base prepare so a rerun of the step starts blocked.
        _canTouchEvent = false;
        base.StepPrepare();
        SpaceShipRewardPopupWindow popupWindow = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (popupWindow == null) {
            StepEnd();
            return;
        }
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        // A missing id reads as 0 and ends the step, since no cell could be found for it.
        if (spaceShipRewardId == 0) {
            StepEnd();
            return;
        }

        GList listNode = popupWindow.MainNode.m_rewardNode.m_rewardListNode.m_list;
        if (CheckListHadScrollPane(listNode)) {
            // Turns off touch scrolling while the step runs; RestListTouchEffect turns it back on.
            listNode.scrollPane.touchEffect = false;
        }
    }

    public override bool CanTouchEvent()
    {
        return _canTouchEvent;
    }

    public override void ShowTextEndEvent()
    {
        base.ShowTextEndEvent();
        SpaceShipRewardPopupWindow popupWindow = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (popupWindow == null) {
            StepEnd();
            return;
        }

        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        Desc_SpaceShip.SpaceShipRewardCellNode cellNode = popupWindow.GetSpaceShipRewardCellNode(spaceShipRewardId);
        if (cellNode == null) {
            StepEnd();
            return;
        }
        GObject rewardNode = cellNode.m_rewardNode;
        SetGestures(rewardNode, rewardNode);
        // When touchTargetComplete is true, touch events stay blocked; otherwise they are allowed
        // from here on.
        _canTouchEvent = !DictionaryConvert.boolValue(GuideData.GuideCurrentStep.Config, "touchTargetComplete", false);
    }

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
