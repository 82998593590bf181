/*
 * Rechecks on each popup show or hide. It fires when the window named by resourceName is on top
 * and the spaceship revenge list has at least one entry.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

// 判断当前窗口的 ResourceName
public class CheckSpaceShipAttackHadRevengeTrigger: GuideTrigger
{
    public CheckSpaceShipAttackHadRevengeTrigger() : base(){
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage a) {
            this.CheckCanOperation();
        });
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage a) {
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

        List<object> revengeList = SpaceShipDataHandler.Instance.RevengeList;
        // Only the list's length matters; the entries themselves are not inspected.
        this.Triggered = revengeList.Count != 0;
    }
}
