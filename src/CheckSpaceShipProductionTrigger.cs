/*
 * Fires whenever the spaceShipProduce system is unlocked; it registers no notification and checks
 * nothing else.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckSpaceShipProductionTrigger : GuideTrigger
{
    public CheckSpaceShipProductionTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipProduce");
    }
}
