/*
 * Fires when an exploration RewardWindow is on top and at least one egg of the configured eggId is
 * owned. It then hands that id to the guide through ExtraData and rechecks on every popup show or
 * hide.
 */
using UnityEngine;
using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;


public class CheckMonsterEggInRewardNodeTrigger: GuideTrigger
{
    public CheckMonsterEggInRewardNodeTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        RewardWindow reward = FairyGUI.GRoot.inst.GetTopWindow() as RewardWindow;
        int eggId = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "eggId", 0);

        // A missing eggId reads as 0 and disables the trigger.
        if (reward == null || eggId == 0) {
            Triggered = false;
            return;
        }

        if (!reward.IsExplore) {
            Triggered = false;
            return;
        }

        MonsterEggData eggData = MonsterEggDataHandler.Instance.GetMonsterEggData(eggId);
        // A count of zero or below means no egg is owned.
        if (eggData.count <= 0) {
            Triggered = false;
            return;
        }

        this.Triggered = true;
        // Clearing first leaves eggId as the only entry.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("eggId", eggId);
    }
}
