/*
 * On every popup show or hide notification, re-checks whether the username guide may fire: the
 * area map popup must be on top, the stored spaceship-animation flag must be set, and the current
 * spaceship must match the configured one.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查是否能输入用户名的触发器
/// </summary>
public class CheckCanInputUserNameTrigger : GuideTrigger
{
    public CheckCanInputUserNameTrigger() {
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnShowNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
        NotificationCenter.Default.Register(GuideNotification.PopupWindowOnHideNotification, this, delegate(NotificationMessage message) {
            CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        bool isTop = PopupDataHandler.Instance.CheckTopWindow("AreaMapPopupNode");
        if (!isTop) {
            Triggered = false;
            return;
        }
        bool canPlay = Common.BoolFromUserDefaults(GuideDataHandler.PlaySpaceShipAnimation);
        if (!canPlay) {
            Triggered = false;
            return;
        }
        // A missing spaceShipId config reads as 0, which then only matches a current spaceship
        // whose id is 0.
        int spaceShipId = DictionaryConvert.intValue(GuideData.TriggerConfig, "spaceShipId", 0);
        SpaceShipData spaceShipData = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();
        Triggered = spaceShipId == spaceShipData.SpaceShipId;
    }
}
