/*
 * Fires when the player is in the edu scene with CheckAreaIdGT false, energy is at or below a
 * threshold, and at least one part of the current spaceship can be upgraded. The threshold depends
 * on whether the spaceShipExplore system is unlocked. CheckCanOperation runs the check on the
 * fosterage visit result notification.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeAndNothingTrigger : GuideTrigger
{
    public CheckShipUpgradeAndNothingTrigger()
    {
        NotificationCenter.Default.Register("GuideTriggerWithFosterageVistResultNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        // Triggered starts false, so each early return leaves the guide off.
        Triggered = false;

        if (!GlobalController.Instance.CheckInEduScene())
        {
            return;
        }

        if (CheckAreaIdGT())
        {
            return;
        }

        bool units = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipExplore");

        ResourceData data = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData("energy");

        // With spaceShipExplore unlocked, any positive energy ends the check. Otherwise energy
        // must not exceed the flightShoot entry cost count: with a cost of 5, energy of 5
        // continues but energy of 6 returns.
        if (units)
        {
            if (data.Count > 0)
            {
                return;
            }
        }
        else
        {
            Dictionary<string, object> costConfig = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaDataModeEnterCostConfig("flightShoot");

            int costCount = DictionaryConvert.intValue<string, object>(costConfig, "count");

            if (data.Count > costCount)
            {
                return;
            }
        }

        SpaceShipData sdata = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        bool canUpgrade = false;

        // Stops at the first upgradable part. An empty Parts map leaves the guide off.
        foreach (KeyValuePair<string, SpaceShipPartData> kvp in sdata.Parts)
        {
            if (kvp.Value.canUpgrade())
            {
                canUpgrade = true;

                break;
            }
        }

        Triggered = canUpgrade;
    }
}
