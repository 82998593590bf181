/*
 * Points the guide at the invite-all button of the friend boss invite window, and sets the guide
 * layer's touch status to Block during StepPrepare. The constructor's notification callback
 * completes the step when a touch-block notification arrives while this is the guiding step.
 * _complete is set by both StepComplete and StepEnd, so any later notification does nothing.
 */
using QuavoLin.NotificationCenter;


/// <summary>
/// 群魔乱舞点击一键邀请
/// </summary>
public class FriendBossInviteAddButtonStep : NPCGuideStep {
    public FriendBossInviteAddButtonStep() {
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
        base.StepPrepare();
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
    }

    public override void StepProcess() {
        base.StepProcess();
        FriendBossInviteWindow window = GetTopWindow<FriendBossInviteWindow>();
        // With no such window, or no button on it, the step ends at once instead of waiting for
        // the notification.
        if (window == null) {
            StepEnd();
            return;
        }
        FairyGUI.GButton button = window.InviteAllButton;
        if (button == null) {
            StepEnd();
            return;
        }
        FairyGUI.GObject targetNode = button;
        SetGestures(targetNode, targetNode);
    }

    public override void StepComplete() {
        _complete = true;
        base.StepComplete();
    }

    public override void StepEnd() {
        _complete = true;
        base.StepEnd();
    }
}
