/*
 * On each popup hide notification, re-checks and sets the trigger exactly when FairyGUI's top
 * window is a GameOverToFriendBossWindow. This lets the guide fire once the windows above it
 * close.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查英雄交接棒
/// </summary>
public class CheckHeroRelayTrigger : GuideTrigger 
{
    public CheckHeroRelayTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        GameOverToFriendBossWindow popupWindow = FairyGUI.GRoot.inst.GetTopWindow() as GameOverToFriendBossWindow;
        Triggered = popupWindow != null;
    }
}
