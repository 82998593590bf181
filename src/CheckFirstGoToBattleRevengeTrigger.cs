/*
 * Fires the revenge screen guide after a battle: on every popup show or hide it checks that the
 * configured window is on top and that the spaceship record list has at least one entry.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查第一次战斗后进入复仇界面
/// </summary>
public class CheckFirstGoToBattleRevengeTrigger : GuideTrigger
{
    public CheckFirstGoToBattleRevengeTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    /// <summary>
    /// Both conditions are worked out again on each call, so Triggered turns back off once the
    /// window is no longer on top.
    /// </summary>
    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue(GuideData.TriggerConfig, "resourceName", null);
        bool isTop = PopupDataHandler.Instance.CheckTopWindow(resourceName);
        // An empty record list means no battle yet, so the trigger stays off.
        Triggered = isTop && SpaceShipDataHandler.Instance.RecordList.Count != 0;
    }
}
