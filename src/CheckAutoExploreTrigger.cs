/*
 * Offers the auto explore guide when the explore reward animation step sends its notification,
 * checking at that moment that the area map window is on top and that autoExplore is unlocked.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查是否可以自动探索
/// </summary>
public class CheckAutoExploreTrigger : GuideTrigger
{
    public CheckAutoExploreTrigger() {
        NotificationCenter.Default.Register(GuideNotification.GuideStepInWaitExploreRewardAnimationNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        AreaMapWindow popupWindow = FairyGUI.GRoot.inst.GetTopWindow() as AreaMapWindow;
        bool unlock = UnlockSystemDataHandler.Instance.IsSystemUnlocked("autoExplore");
        // Needs both the area map on top and autoExplore unlocked.
        Triggered = popupWindow != null && unlock;
    }
}
