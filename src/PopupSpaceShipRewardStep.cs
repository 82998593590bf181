/*
 * Fires the spaceship window's side event, then judges every popup show or hide that follows.
 * While this step is guiding and unfinished, a SpaceShipRewardPopupWindow on top of GRoot
 * completes the step, and any other top window ends it. The _complete flag makes later
 * notifications no-ops, and ResetStatus clears it so the step can run again.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 一键领取并且弹出飞船奖励界面
/// </summary>
public class PopupSpaceShipRewardStep : NPCGuideStep {
    public PopupSpaceShipRewardStep() {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            CheckCanOperation();
        });
    }

    private bool _complete;
    private void CheckCanOperation() {
        if (_complete)
            return;
        bool guide = IsGuidingStep();
        if (guide) {
            SpaceShipRewardPopupWindow window = FairyGUI.GRoot.inst.GetTopWindow() as SpaceShipRewardPopupWindow;
            if (window == null) {
                StepEnd();
            } else {
                StepComplete();
            }
        }
    }

    public override void StepProcess() {
        base.StepProcess();
        SpaceShipWindow window = GetTopWindow<SpaceShipWindow>();
        // Without a SpaceShipWindow there is nothing to trigger, so the step ends here.
        if (window == null) {
            StepEnd();
            return;
        }
        window.SideEvent();
        
    }

    public override void StepComplete() {
        _complete = true;
        base.StepComplete();
    }

    public override void StepEnd() {
        _complete = true;
        base.StepEnd();
    }


    public override void ResetStatus() {
        base.ResetStatus();
        _complete = false;
    }
}
