/*
 * Guide trigger that rechecks whenever a popup is shown or hidden. It fires only when the topmost
 * window is a RewardWindow whose main node reports a friend entry.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckFriendEnterInRewardNodeTrigger: GuideTrigger
{
    public CheckFriendEnterInRewardNodeTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        RewardWindow reward = FairyGUI.GRoot.inst.GetTopWindow() as RewardWindow;

        // With no reward window on top, Triggered is set to false so an earlier true result is not
        // kept.
        if (reward == null) {
            Triggered = false;
            return;
        }

        Triggered = reward.MainNode.CheckFriendEnter();
    }
}
