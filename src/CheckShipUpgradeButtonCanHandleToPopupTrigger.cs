/*
 * Fires when the spaceship window is on top, no spaceship reward is waiting to be collected, and
 * some part of the current ship can be upgraded. The first upgradable part's id goes into
 * ExtraData as "partId". Popup show, popup hide and the gold guide notification all run the check
 * via CheckCanOperation.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeButtonCanHandleToPopupTrigger : GuideTrigger
{
    public CheckShipUpgradeButtonCanHandleToPopupTrigger()
    {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("ResourcesGoldNowGuideNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        // Triggered starts false, so every early return leaves the guide off.
        Triggered = false;

        if (!GlobalController.Instance.CheckInEduScene())
        {
            return;
        }

        if (CheckAreaIdGT())
        {
            return;
        }

        // While the reward handler reports a collectable reward, this trigger stays off.
        bool haveReward = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.CanGetReward();

        if (haveReward)
        {
            return;
        }

        SpaceShipWindow window = GRoot.inst.GetTopWindow() as SpaceShipWindow;

        if (window == null)
        {
            Triggered = false;

            return;
        }

        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        bool canUpgrade = false;
        SpaceShipPartData part = null;

        // Dictionary order decides which part is picked when several can upgrade; only the first
        // one found is stored.
        foreach (KeyValuePair<string, SpaceShipPartData> kvp in data.Parts)
        {
            if (kvp.Value.canUpgrade())
            {
                canUpgrade = true;

                part = kvp.Value;

                break;
            }
        }

        if (canUpgrade && part != null)
        {
            // ExtraData is cleared before adding, so only this call's partId remains.
            this.GuideData.ExtraData.Clear();

            this.GuideData.ExtraData.Add("partId", part.PartId);

            Triggered = true;
        }
    }
}
