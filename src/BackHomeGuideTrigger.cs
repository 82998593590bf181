/*
 * Decides whether the back-to-home guide may fire: it is set only while an education scene with a
 * main node is active and FairyGUI's top window is not a PopupWindow.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 回到主页面引导触发器
/// </summary>
public class BackHomeGuideTrigger : GuideTrigger
{
    public BackHomeGuideTrigger() {
        NotificationCenter.Default.Register("BackHomeGuideCheckNotification", this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        // Reset first so every early return leaves the trigger off.
        Triggered = false;
        // 没有进入教育关游戏时不触发
        if (GlobalController.Instance.EduMainNode == null) {
            return;
        }
        if (!GlobalController.Instance.IsEduScene()) {
            return;
        }
        PopupWindow window = FairyGUI.GRoot.inst.GetTopWindow() as PopupWindow;
        Triggered = window == null;
    }
}
