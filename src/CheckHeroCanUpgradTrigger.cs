/*
 * Fires when the player is in the edu scene, no popup sits on top of the FairyGUI root, and the
 * hero whose id comes from the trigger config passes CheckHeroCanUpgradeWithOnly. Each back-home
 * guide notification calls CheckCanOperation to run the check.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckHeroCanUpgradTrigger : GuideTrigger
{
    public CheckHeroCanUpgradTrigger()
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

        int heroId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "heroId");

        bool check = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUpgradeWithOnly(heroId);

        Triggered = check;
    }
}
