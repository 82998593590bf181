/*
 * Runs an NPC dialogue over the spaceship reward popup, then directs the player at the reward cell
 * for the "spaceShipRewardId" stored in ExtraData. StepPrepare only checks that the window exists
 * and that GuideGotoNode returns a "cellNode" entry; otherwise it ends the step. ShowTextEndEvent
 * repeats those lookups. It then sets the touch status to Block, aims gestures from the cell's
 * reward node to its temp node, and turns off list scrolling. _canTouchEvent keeps CanTouchEvent
 * false from prepare until that setup is done.
 */
using System.Collections.Generic;
using Desc_SpaceShip;
using FairyGUI;


/// <summary>
/// 触摸奖励项
/// </summary>
public class SpaceShipRewardPopupSelectItemNPCDialogueStep : NPCGuideStep {
    private SpaceShipRewardPopupWindow MainView;
    public SpaceShipRewardPopupSelectItemNPCDialogueStep() { }

    public override void StepPrepare() {
        // Cleared before base.StepPrepare, so touch events are refused for the whole dialogue,
        // each time the step is prepared.
        _canTouchEvent = false;
        base.StepPrepare();
        SpaceShipRewardPopupWindow window = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        Dictionary<string, object> gotoResult = window.GuideGotoNode(spaceShipRewardId);
        if (gotoResult == null) {
            StepEnd();
            return;
        }
        if (gotoResult.ContainsKey("cellNode") == false) {
            StepEnd();
            return;
        }
        SpaceShipRewardCellNode cellNode = gotoResult["cellNode"] as SpaceShipRewardCellNode;
        if (cellNode == null) {
            StepEnd();
            return;
        }
    }

    private bool _canTouchEvent;
    public override bool CanTouchEvent() {
        return _canTouchEvent;
    }

    public override void ShowTextEndEvent() {
        base.ShowTextEndEvent();
        SpaceShipRewardPopupWindow window = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        // Looked up again rather than kept from StepPrepare, since no cell is stored between the
        // two calls.
        Dictionary<string, object> gotoResult = window.GuideGotoNode(spaceShipRewardId);
        if (gotoResult == null) {
            StepEnd();
            return;
        }
        SpaceShipRewardCellNode cellNode = gotoResult["cellNode"] as SpaceShipRewardCellNode;
        if (cellNode == null) {
            StepEnd();
            return;
        }
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
        GObject tempNode = cellNode.m_tempNode;
        GObject buttonObj = cellNode.m_rewardNode;
        SetGestures(buttonObj, tempNode);

        MainView = window;
        GList list = window.MainNode.m_rewardNode.m_rewardListNode.m_list;
        if (CheckListHadScrollPane(list)) {
            list.scrollPane.touchEffect = false;
        }
        // Enabled last, after the gestures and the scroll lock are in place, so touches are
        // accepted only once the target is set up.
        _canTouchEvent = true;
    }

    private void RestListTouchEffect() {
        if (MainView != null) {
            GList list = MainView.MainNode.m_rewardNode.m_rewardListNode.m_list;
            if (CheckListHadScrollPane(list)) {
                list.scrollPane.touchEffect = true;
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
