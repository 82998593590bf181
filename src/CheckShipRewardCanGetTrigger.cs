/*
 * Fires when the configured popup is on top and the spaceship reward named by spaceShipRewardId is
 * unlocked but not yet claimed. Popup show and popup hide notifications both run the check through
 * CheckCanOperation. On success the reward id is written into ExtraData, replacing whatever it
 * held.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipRewardCanGetTrigger : GuideTrigger
{
    public CheckShipRewardCanGetTrigger()
    {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue<string, object>(this.GuideData.TriggerConfig, "resourceName");

        bool Check = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckTopWindow(resourceName);

        if (!Check)
        {
            Triggered = false;

            return;
        }

        int spaceShipRewardId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "spaceShipRewardId");

        SpaceShipRewardData data = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.GetSpaceShipRewardData(spaceShipRewardId);

        // An unknown reward id yields null data and keeps the guide off.
        if (data == null)
        {
            Triggered = false;

            return;
        }

        // A claimed reward and a locked reward both fail; only an unlocked, unclaimed reward
        // passes.
        if (data.claimed || !data.unlock)
        {
            Triggered = false;

            return;
        }

        Triggered = true;

        // Clearing first leaves spaceShipRewardId as the only entry, so a key from an earlier run
        // cannot linger.
        this.GuideData.ExtraData.Clear();

        this.GuideData.ExtraData.Add("spaceShipRewardId", spaceShipRewardId);
    }
}
