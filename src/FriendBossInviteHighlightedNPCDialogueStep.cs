/*
 * Guides the player to the add-friend button in the friend boss invite window, or skips itself
 * when enough friends are already known. Completion comes from the touch-block notification
 * registered in the constructor. That notification counts only while this is the guiding step and
 * it has not finished yet. While the step runs, the invite list's scroll pane ignores touch
 * scrolling. Both StepComplete and StepEnd restore it through the window saved in MainView.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using Desc_AreaMap;


/// <summary>
/// 群魔乱舞邀请执行组队界面
/// </summary>
public class FriendBossInviteHighlightedNPCDialogueStep : NPCGuideStep {
    private FriendBossInviteWindow MainView;
    public FriendBossInviteHighlightedNPCDialogueStep() {
        NotificationCenter.Default.Register("GuideStepInTouchBlockButtonNotification", this, delegate(NotificationMessage msg) {
            CheckIsComplete();
        });
    }

    private bool _complete;
    private void CheckIsComplete() {
        if (_complete)
            return;
        bool guide = IsGuidingStep();
        if (guide) {
            StepComplete();
        }
    }

    public override void StepPrepare() {
        Dictionary<string, FriendData> friends = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
        // Example: with 4 or more entries in FriendDatas, the step completes at once, with
        // NeedGuideEnd false and without base.StepPrepare. With 3 entries, or no dictionary, it
        // continues with NeedGuideEnd true.
        if (friends != null && friends.Count >= 4) {
            NeedGuideEnd = false;
            StepComplete();
            return;
        }
        NeedGuideEnd = true;
        base.StepPrepare();
        FriendBossInviteWindow window = GetTopWindow<FriendBossInviteWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
    }

    public override void StepProcess() {
        base.StepProcess();
        FriendBossInviteWindow window = GetTopWindow<FriendBossInviteWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        //邀请好友按钮
        UI_AddFriendButton button = window.AddFriendButton;
        if (button == null) {
            StepEnd();
            return;
        }
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
        FairyGUI.GObject targetNode = button;
        SetGestures(targetNode, targetNode);

        FairyGUI.GList list = window.MainNode.m_node.m_listNode.m_list;

        // MainView is set only after a window and button were found, so a step that ended early
        // leaves RestListTouchEffect with nothing to restore.
        MainView = window;
        if (CheckListHadScrollPane(list)) {
            list.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect() {
        if (MainView != null) {
            FairyGUI.GList list = MainView.MainNode.m_node.m_listNode.m_list;
            if (CheckListHadScrollPane(list)) {
                list.scrollPane.touchEffect = true;
            }
        }
    }

    public override void StepComplete() {
        _complete = true;
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd() {
        _complete = true;
        RestListTouchEffect();
        base.StepEnd();
    }
}
