/*
 * On the explore-shields notification, re-checks and sets the trigger exactly when FairyGUI's top
 * window is an AreaMapWindow; any other window, or none, clears it.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查探索获得防护罩
/// </summary>
public class CheckExploreGetShieldsTrigger : GuideTrigger
{
    public CheckExploreGetShieldsTrigger() {
        NotificationCenter.Default.Register(GuideNotification.ExploreGetShieldsCheckNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        AreaMapWindow popupWindow = FairyGUI.GRoot.inst.GetTopWindow() as AreaMapWindow;
        Triggered = popupWindow != null;
    }
}
