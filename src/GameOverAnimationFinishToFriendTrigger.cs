/*
 * Checks when a guide step waits for the game-over animation. It fires if the named window is on
 * top and the flight shoot battle count has reached the configured battleCount.
 */
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class GameOverAnimationFinishToFriendTrigger: GuideTrigger
{
    public GameOverAnimationFinishToFriendTrigger() : base(){
        NotificationCenter.Default.Register("GuideStepInWaitGameOverAnimationNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        string name = DictionaryConvert.stringValue(this.GuideData.TriggerConfig, "resourceName", null);

        bool top = PopupDataHandler.Instance.CheckTopWindow(name);
        if (!top) {
            this.Triggered = false;
            return;
        }

        int count = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "battleCount", 0);
        int acounr = BattleDataHandler.Instance.GetFlightShootBattleCount();
        // This is a threshold, not an exact match: with battleCount 3, any count of 3 or more
        // passes, and a missing battleCount reads as 0.
        if (acounr < count) {
            this.Triggered = false;
            return;
        }

        Triggered = true;
    }
}
