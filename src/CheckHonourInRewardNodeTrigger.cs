/*
 * Rechecks on popup show or hide. It fires only when the top window is a RewardWindow opened for a
 * ship attack and its main node holds honour.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckHonourInRewardNodeTrigger: GuideTrigger
{
    public CheckHonourInRewardNodeTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        // shipAttack popup in reward
        RewardWindow reward = FairyGUI.GRoot.inst.GetTopWindow() as RewardWindow;

        if (reward == null) {
            Triggered = false;
            return;
        }
        // A reward window from any other source fails here, even if it contains honour.
        if (!reward.IsShipAttack) {
            Triggered = false;
            return;
        }

        Triggered = reward.MainNode.CheckHadHonour();
    }
}
