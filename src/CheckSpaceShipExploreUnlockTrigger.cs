/*
 * Fires the spaceship explore guide when the configured window is on top and spaceShipExplore is
 * unlocked. It checks again on popup show and hide and when unlock data reloads.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查已经解锁SpaceShip探索Trigger
/// </summary>
public class CheckSpaceShipExploreUnlockTrigger : GuideTrigger
{
    public CheckSpaceShipExploreUnlockTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        // This catches an unlock that arrives while the window is already open, when no window
        // shows or hides.
        NotificationCenter.Default.Register(UnlockSystemNotification.ReloadData, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue(GuideData.TriggerConfig, "resourceName", null);
        bool isTop = PopupDataHandler.Instance.CheckTopWindow(resourceName);
        if (!isTop) {
            Triggered = false;
            return;
        }
        // Triggers whenever the configured window is on top and spaceshipExplore is unlocked.
        Triggered = UnlockSystemDataHandler.Instance.IsSystemUnlocked("spaceShipExplore");
    }
}
