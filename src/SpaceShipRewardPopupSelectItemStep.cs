/*
 * Directs the player at the spaceship reward popup's cell for the "spaceShipRewardId" in
 * ExtraData, with no dialogue gate. StepPrepare calls GuideGotoNode for that id and ends the step
 * if it yields no result or no SpaceShipRewardCellNode. StepProcess repeats the lookup, sets the
 * touch status to Block, aims both gesture arguments at the cell's temp node, and turns off
 * scrolling of the reward list. StepComplete and StepEnd turn scrolling back on through MainView.
 */
using System.Collections.Generic;
using Desc_SpaceShip;
using FairyGUI;
/// <summary>
/// 触摸奖励项
/// </summary>
public class SpaceShipRewardPopupSelectItemStep : NPCGuideStep {
	private SpaceShipRewardPopupWindow MainView;
    public SpaceShipRewardPopupSelectItemStep() { }

    public override void StepPrepare() {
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
        SpaceShipRewardCellNode cellNode = gotoResult["cellNode"] as SpaceShipRewardCellNode;
        if (cellNode == null) {
            StepEnd();
            return;
        }
    }

    /// <summary>
    /// The window and cell are fetched again here, because StepPrepare keeps none of its lookups.
    /// </summary>
    public override void StepProcess() {
        base.StepProcess();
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
        SpaceShipRewardCellNode cellNode = gotoResult["cellNode"] as SpaceShipRewardCellNode;
        if (cellNode == null) {
            StepEnd();
            return;
        }
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
        GObject tempNode = cellNode.m_tempNode;
        SetGestures(tempNode, tempNode);

        
        // MainView is assigned only after every check has passed, so RestListTouchEffect does
        // nothing for a step that ended early.
        MainView = window;
        GList list = window.MainNode.m_rewardNode.m_rewardListNode.m_list;
        if (CheckListHadScrollPane(list)) {
            list.scrollPane.touchEffect = false;
        }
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
