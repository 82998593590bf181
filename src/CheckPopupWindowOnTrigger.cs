/*
 * Fires while the popup handler's top window is a PVP ship attack window that is not in revenge
 * mode. Popup show and popup hide notifications both call CheckCanOperation, and a null or
 * other-typed top window yields false.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

public class CheckPopupWindowOnTrigger : GuideTrigger
{
    public CheckPopupWindowOnTrigger()
    {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        PVPShipAttackWindow topWindow = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetTopWindow() as PVPShipAttackWindow;

        Triggered = topWindow != null && !topWindow.IsRevenge;
    }
}
