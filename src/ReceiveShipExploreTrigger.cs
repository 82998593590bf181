/*
 * Decides whether the player can start a run from the edu scene and records the chosen route in
 * ExtraData under "key". Flight-shoot is chosen first if the resource named by the flightShoot
 * entry cost covers its count. Otherwise ship explore is chosen when the area's cost list is
 * affordable and spaceShipExplore is unlocked. Runs on the intensify explore guide notification.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class ReceiveShipExploreTrigger : GuideTrigger
{
    public ReceiveShipExploreTrigger()
    {
        NotificationCenter.Default.Register("IntensifyExploreGuideCheckNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {    
        Triggered = false;

        if (!GlobalController.Instance.IsEduScene())
        {
            return;
        }

        if (CheckAreaIdGT())
        {
            return;
        }

        // ExtraData is cleared before either branch, so an earlier key cannot survive a false
        // result.
        this.GuideData.ExtraData.Clear();

        Dictionary<string, object> costConfig = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaDataModeEnterCostConfig("flightShoot");

        string configKey = DictionaryConvert.stringValue<string, object>(costConfig, "key");

        // The cost config's key is mapped through the object UI config to a fid, which names the
        // resource whose count is compared.
        Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(configKey);

        string costFid = DictionaryConvert.stringValue<string, object>(objectConfig, "fid");

        ResourceData costData = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData(costFid);

        int costCount = DictionaryConvert.intValue<string, object>(costConfig, "count");

        if (costData.Count >= costCount)
        {
            Triggered = true;

            this.GuideData.ExtraData.Add("key", "flightShoot");

            return;
        }

        AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();

        bool shipExploreUnlock = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipExplore");

        Dictionary<string, object> areaConfig = areaData.Config;

        List<object> cost = ObjectConvert.toList(areaConfig["cost"]);

        // CheckEnough must report NoError for the area's whole cost list; failing that, Triggered
        // stays false and ExtraData stays empty.
        ServerErrorCode check = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(cost);

        if (check == ServerErrorCode.NoError && shipExploreUnlock)
        {
            Triggered = true;

            this.GuideData.ExtraData.Add("key", "shipExplore");

            return;
        }
    }
}
