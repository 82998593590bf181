/*
 * Rechecks on every popup show or hide notification. It fires only when the topmost window is a
 * RewardWindow whose main node reports a gold buff.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckGoldBuffRewaedTrigger: GuideTrigger
{
    public CheckGoldBuffRewaedTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        RewardWindow reward = FairyGUI.GRoot.inst.GetTopWindow() as RewardWindow;

        // Any other top window sets Triggered to false, so an earlier result is not kept.
        if (reward == null) {
            Triggered = false;
            return;
        }

        Triggered = reward.MainNode.CheckHadGoldBuff();
    }
}
