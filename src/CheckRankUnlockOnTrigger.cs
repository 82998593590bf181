/*
 * Fires when the player is in the edu scene with no popup on top and the rank button is unlocked.
 * Each back-home guide notification calls CheckCanOperation. Every failed test clears Triggered
 * and returns.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckRankUnlockOnTrigger : GuideTrigger
{
    public CheckRankUnlockOnTrigger()
    {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        // A missing EduMainNode ends the check before the scene test is made.
        if (GlobalController.Instance.EduMainNode == null)
        {
            Triggered = false;

            return;
        }

        if (!GlobalController.Instance.IsEduScene())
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

        Triggered = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.RankButtonIsUnlock();
    }
}
