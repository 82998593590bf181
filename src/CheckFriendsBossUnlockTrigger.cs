/*
 * Decides when to start the friends boss guide. Besides popup show and hide, it is also checked
 * when the dash end move notification arrives. It requires, in order: the configured window on
 * top, the configured guide not yet completed, friendBoss unlocked in the current area, the friend
 * boss mode closed, and the unlock area animation marked viewed. The first check that fails
 * switches the trigger off.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using FyberPlugin;

/// <summary>
/// 检查FriendsBoss解锁触发器
/// </summary>
public class CheckFriendsBossUnlockTrigger : GuideTrigger
{

    public CheckFriendsBossUnlockTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register("GuideInDashEndMoveFinishNotification", this, delegate(NotificationMessage message) {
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
        // 指定引导在完成后不触发
        int guideId = DictionaryConvert.intValue(GuideData.TriggerConfig, "guideId", 0);
        // A missing guideId reads as 0 and is looked up like any other id.
        bool completed = GuideDataHandler.Instance.GetGuideComplete(guideId);
        if (completed) {
            Triggered = false;
            return;
        }
        AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
        // Only the exact Unlocked status passes; every other UnlockStatus value counts as locked.
        if (areaData.HasUnlockMode("friendBoss") != UnlockStatus.Unlocked) {
            Triggered = false;
            return;
        }
        // 互动BOSS没有打之前不触发
        if (!BattleDataHandler.Instance.FriendBossModeData.Closed) {
            Triggered = false;
            return;
        }
        // The unlock area animation must be marked viewed before the guide starts.
        Dictionary<string, object> viewData = MessageDataHandler.Instance.GetMessageData("areaAnimation", "unlock", false);
        bool viewed = DictionaryConvert.boolValue(viewData, "viewed", false);
        Triggered = viewed;
    }
}
