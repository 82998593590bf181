/*
 * Fires when the PVE game-over window is on top, CheckAreaIdGT is false, and some part of the
 * current spaceship can be fixed or upgraded. CheckCanOperation runs the check on the PVE
 * game-over animation notification.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeButtonCanHandleToGameOverTrigger : GuideTrigger
{
    public CheckShipUpgradeButtonCanHandleToGameOverTrigger()
    {
        NotificationCenter.Default.Register("GuideStepInWaitGameOverPveAnimationNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        GameOverPVEWindow window = GRoot.inst.GetTopWindow() as GameOverPVEWindow;

        if (window == null)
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

        // Each part is tested for canFix first, then canUpgrade. The loop stops at the first part
        // that passes either test, and the result is true if any part did.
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
