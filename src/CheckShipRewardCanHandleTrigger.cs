/*
 * Fires when the player is in the edu scene, CheckAreaIdGT is false, the spaceship reward popup is
 * on top, and the reward handler reports a reward that can be collected. Only the popup show
 * notification is registered here, not the hide one.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckShipRewardCanHandleTrigger : GuideTrigger
{
    public CheckShipRewardCanHandleTrigger()
    {
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage message)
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

        if (CheckAreaIdGT())
        {
            Triggered = false;

            return;
        }

        SpaceShipRewardPopupWindow window = GRoot.inst.GetTopWindow() as SpaceShipRewardPopupWindow;

        if (window == null)
        {
            Triggered = false;

            return;
        }

        bool canGet = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.CanGetReward();

        Triggered = canGet;
    }
}
