/*
 * Rechecks on every popup show or hide. It fires when the window named by the config's
 * resourceName is on top and the battle relay hero matches the config's heroId.
 */
using QuavoLin.NotificationCenter;

// 判断当前窗口的 ResourceName
public class CheckHeroUpPopupWindowOnTrigger: GuideTrigger
{
    public CheckHeroUpPopupWindowOnTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        string name = DictionaryConvert.stringValue(this.GuideData.TriggerConfig, "resourceName", null);

        bool back = PopupDataHandler.Instance.CheckTopWindow(name);

        if (!back) {
            Triggered = false;
            return;
        }


        // A missing heroId reads as 0, so the trigger then fires only when BattleRelayHeroId is
        // also 0.
        int relay = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "heroId", 0);
        if (HeroRelayDataHandler.Instance.BattleRelayHeroId != relay) {
            Triggered = false;
            return;
        }

        Triggered = true;

    }
}
