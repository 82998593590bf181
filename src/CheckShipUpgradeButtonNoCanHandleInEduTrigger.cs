/*
 * Fires on the back-home guide notification when the shared CheckShipStatus test passes and no
 * popup is on top.
 */
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipUpgradeButtonNoCanHandleInEduTrigger : CheckShipUpgradeCommonTrigger
{
    public CheckShipUpgradeButtonNoCanHandleInEduTrigger()
    {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        Triggered = this.CheckShipStatus();

        // The popup test runs after CheckShipStatus, so an open popup overrides a true status.
        PopupWindow window = GRoot.inst.GetTopWindow() as PopupWindow;

        if (window != null)
        {
            Triggered = false;

            return;
        }
    }
}
