/*
 * Fires while the spaceship window is on top and the shared CheckShipStatus test passes. Popup
 * show, popup hide and the gold guide notification each run the check via CheckCanOperation.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeButtonNoCanHandleTrigger : CheckShipUpgradeCommonTrigger
{
    public CheckShipUpgradeButtonNoCanHandleTrigger()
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
        Triggered = this.CheckShipStatus();

        // This variant needs the spaceship window on top. Any other top window, or none, overrides
        // the status with false.
        SpaceShipWindow window = GRoot.inst.GetTopWindow() as SpaceShipWindow;

        if (window == null)
        {
            Triggered = false;

            return;
        }
    }
}
