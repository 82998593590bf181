/*
 * Fires when the window named by the guide config's resourceName is on top, and rechecks on every
 * popup show or hide. Subclasses get these registrations through the base constructor.
 */
using QuavoLin.NotificationCenter;

// 判断当前窗口的 ResourceName
public class PopupWindowOnTrigger: GuideTrigger
{
    public PopupWindowOnTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger(){
        string name = DictionaryConvert.stringValue(this.GuideData.TriggerConfig, "resourceName", null);

        Triggered = PopupDataHandler.Instance.CheckTopWindow(name);
    }
}
