/*
 * Checks only when a guide step waits for the game-over animation, and fires whenever the window
 * named by the config's resourceName is on top.
 */
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class GameOverAnimationFinishTrigger: GuideTrigger
{
    public GameOverAnimationFinishTrigger() : base(){
        NotificationCenter.Default.Register("GuideStepInWaitGameOverAnimationNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        string name = DictionaryConvert.stringValue(this.GuideData.TriggerConfig, "resourceName", null);

        this.Triggered = PopupDataHandler.Instance.CheckTopWindow(name);
    }
}
