/*
 * Sets Triggered only when the shop handler's GetHadHonourNewView returns 2; any other value
 * leaves the guide off.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class CheckHonourShopHadNewTrigger : GuideTrigger
{
    public CheckHonourShopHadNewTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        int hadNewView = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetHadHonourNewView();

        Triggered = hadNewView == 2;
    }
}
