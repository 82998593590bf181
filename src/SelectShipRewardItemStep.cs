/*
 * Points the guide at one reward cell in the spaceship reward popup, chosen by the
 * "spaceShipRewardId" read from the guide's ExtraData. The step ends if the id is missing or zero,
 * no popup window is found, or no cell exists for that id. Gestures run from the cell's reward
 * node to its temp node. The reward list ignores touch scrolling until StepComplete or StepEnd
 * restores it through MainView.
 */
using Desc_SpaceShip;
using FairyGUI;
/// <summary>
/// 选择飞船奖励项
/// </summary>
public class SelectShipRewardItemStep : NPCGuideStep {
	private SpaceShipRewardPopupWindow MainView;
    public SelectShipRewardItemStep() { }

    public override void StepProcess() {
        base.StepProcess();
        int spaceShipRewardId = DictionaryConvert.intValue(GuideData.ExtraData, "spaceShipRewardId", 0);
        if (spaceShipRewardId == 0) {
            StepEnd();
            return;
        }
        SpaceShipRewardPopupWindow window = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        SpaceShipRewardCellNode cellNode = window.GetSpaceShipRewardCellNode(spaceShipRewardId);
        if (cellNode == null) {
            StepEnd();
            return;
        }
        GObject rewardNode = cellNode.m_rewardNode;
        GObject buttonObj = cellNode.m_tempNode;

        SetGestures(rewardNode, buttonObj);
        // MainView is set only after every check has passed, so a step that ended early restores
        // nothing.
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
