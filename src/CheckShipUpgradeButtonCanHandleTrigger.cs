/*
 * Fires on the back-home guide notification when the player is in the edu scene, no popup is on
 * top, CheckAreaIdGT is false, and some part of the current spaceship can be fixed or upgraded.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeButtonCanHandleTrigger : GuideTrigger
{
    public CheckShipUpgradeButtonCanHandleTrigger()
    {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        if (!GlobalController.Instance.CheckInEduScene())
        {
            Triggered = false;

            return;
        }

        PopupWindow window = GRoot.inst.GetTopWindow() as PopupWindow;

        if (window != null)
        {
            Triggered = false;

            return;
        }

        if (CheckAreaIdGT())
        {
            Triggered = false;

            return;
        }

        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        bool canFix = false;
        bool canUpgrade = false;

        // canFix is checked before canUpgrade for each part, and the first part passing either
        // test ends the loop. With an empty Parts map both flags stay false and the guide is off.
        foreach (KeyValuePair<string, SpaceShipPartData> kvp in data.Parts)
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

        Triggered = canFix || canUpgrade;
    }
}
