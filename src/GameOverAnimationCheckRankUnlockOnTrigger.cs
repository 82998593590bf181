/*
 * Fires on the game-over animation notification when the popup named by the config's resourceName
 * is on top and the rank button is unlocked. Unlike the back-home rank check, it tests neither the
 * scene nor the absence of popups.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class GameOverAnimationCheckRankUnlockOnTrigger : GuideTrigger
{
    public GameOverAnimationCheckRankUnlockOnTrigger()
    {
        NotificationCenter.Default.Register("GuideStepInWaitGameOverAnimationNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue<string, object>(this.GuideData.TriggerConfig, "resourceName");

        bool Check = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckTopWindow(resourceName);

        if (!Check)
        {
            Triggered = false;

            return;
        }

        Triggered = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.RankButtonIsUnlock();
    }
}
