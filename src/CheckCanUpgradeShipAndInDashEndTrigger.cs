/*
 * Decides whether a guide step fires when the flight-shoot end window is on top and at least one
 * part of the current spaceship can be upgraded. The constructor hooks CheckCanOperation to the
 * game-over animation notification. CheckTrigger writes its verdict to Triggered and clears it
 * early when CheckAreaIdGT returns true or the top window is some other type.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckCanUpgradeShipAndInDashEndTrigger : GuideTrigger
{
    public CheckCanUpgradeShipAndInDashEndTrigger()
    {
        NotificationCenter.Default.Register("GuideStepInWaitGameOverAnimationNotification", this, delegate(NotificationMessage message)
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

        FlightShootEndWindow window = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetTopWindow() as FlightShootEndWindow;

        if (window == null)
        {
            Triggered = false;

            return;
        }

        SpaceShipData data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        bool canUpgrade = false;

        // The loop stops at the first upgradable part. An empty Parts map leaves canUpgrade false.
        foreach (KeyValuePair<string, SpaceShipPartData> kvp in data.Parts)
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
