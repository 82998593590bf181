/*
 * Serves as the base for guide triggers that fire when no ship work is possible. CheckShipStatus
 * returns true only in the edu scene, with CheckAreaIdGT false, energy above its threshold, and no
 * part of the current spaceship able to be fixed or upgraded. The class registers no notifications
 * and does not override CheckTrigger. Subclasses add their own notifications and top-window tests.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeCommonTrigger : GuideTrigger
{
    public CheckShipUpgradeCommonTrigger()
    {
    }

    protected virtual bool CheckShipStatus()
    {
        if (!GlobalController.Instance.CheckInEduScene())
        {
            return false;
        }

        if (CheckAreaIdGT())
        {
            return false;
        }

        bool units = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipExplore");

        ResourceData data = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData("energy");

        // When spaceShipExplore is unlocked, energy must be positive. Otherwise energy must reach
        // the flightShoot entry cost count: a cost of 5 passes at 5 and fails at 4.
        if (units)
        {
            if (data.Count <= 0)
            {
                return false;
            }
        }
        else
        {
            Dictionary<string, object> costConfig = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaDataModeEnterCostConfig("flightShoot");

            int costCount = DictionaryConvert.intValue<string, object>(costConfig, "count");

            if (data.Count < costCount)
            {
                return false;
            }
        }

        SpaceShipData sdata = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        bool canFix = false;
        bool canUpgrade = false;

        foreach (KeyValuePair<string, SpaceShipPartData> kvp in sdata.Parts)
        {
            if (kvp.Value.canFix())
            {
                canFix = true;

                break;
            }

            if (kvp.Value.canUpgrade())
            {
                canUpgrade = true;

                break;
            }
        }

        // True only when no part could be fixed or upgraded, including when Parts is empty.
        return !(canFix || canUpgrade);
    }
}
