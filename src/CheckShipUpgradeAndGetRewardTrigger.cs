/*
 * Fires on the back-home guide notification when CheckAreaIdGT is false, the popup handler reports
 * no top window, and the configured part of the current spaceship is unclaimed yet upgradable.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeAndGetRewardTrigger : GuideTrigger
{
    public CheckShipUpgradeAndGetRewardTrigger()
    {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        if (CheckAreaIdGT())
        {
            Triggered = false;

            return;
        }

        PopupWindow window = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetTopWindow();

        if (window != null)
        {
            Triggered = false;

            return;
        }

        int partId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "partId");

        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        // The partId comes from the trigger config. The part is looked up on the current ship, and
        // both its Claimed flag and canUpgrade must agree.
        SpaceShipPartData part = data.GetPartData(partId);

        Triggered = !part.Claimed && part.canUpgrade();
    }
}
