/*
 * Fires when the area passes CheckAreaIdEQ, the current spaceship id equals the configured areaId,
 * and the ship reports a part in CanUpgradeLevelPart. That part's id is then stored in ExtraData
 * under "partId".
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckShipCanUpgradeTrigger : GuideTrigger
{
    public CheckShipCanUpgradeTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        // Triggered starts false, so every early return leaves the guide off.
        Triggered = false;

        int areaId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "areaId");

        if (!CheckAreaIdEQ())
        {
            return;
        }

        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
        if (data.SpaceShipId != areaId)
        {
            return;
        }

        SpaceShipPartData part = data.CanUpgradeLevelPart;

        if (part != null)
        {
            Triggered = true;
            // Clearing first makes partId the only entry in ExtraData.
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("partId", part.PartId);
        }
    }
}
