/// <summary>
/// 领取到奖励
/// </summary>
public class SelectFriendBossInviteRewardNPCDialogueStep : NPCGuideStep {
    public SelectFriendBossInviteRewardNPCDialogueStep() {
    }

    /// <summary>
    /// Ends the step when GetTopWindow finds no FriendBossInviteWindow or the window has no reward
    /// node. Otherwise it aims both gesture arguments at that reward node.
    /// </summary>
    public override void StepProcess() {
        base.StepProcess();
        FriendBossInviteWindow window = GetTopWindow<FriendBossInviteWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        FairyGUI.GObject button = window.MainNode.m_node.m_rewardNode;
        if (button == null) {
            StepEnd();
            return;
        }
        FairyGUI.GObject targetNode = button;
        SetGestures(targetNode, targetNode);
    }
}
