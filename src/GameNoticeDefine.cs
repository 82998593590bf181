/*
 * Defines string keys as mutable public static fields.
 */
using UnityEngine;

public class GameNoticeDefine {
   	/// <summary>
   	/// Each k-prefixed field's value drops the k and the Notification suffix, while
   	/// TouchMaskNodeTouchDistributeNotification at the end uses its full field name as its value.
   	/// </summary>
   	public static string kReloadGameNotification = "ReloadGame";
	public static string kCheckDeviceStatusChangedNotification = "CheckDeviceStatusChanged";
	public static string kForceLoginOutGameNotification = "ForceLoginOutGame";
	public static string kLoginSuccessNotification = "LoginSuccess";
	public static string kLoginFailNotification = "LoginFail";
	public static string kLoadingStepInWithoutStepNotification = "LoadingStepInWithoutStep";
	public static string kPopupNodeOnEnterNotification = "PopupNodeOnEnter";
	public static string kPopupNodeOnExitNotification = "PopupNodeOnExit";
	public static string kPopupNodeAppearNotification = "PopupNodeAppear";
	public static string kPopupNodeDisappearNotification = "PopupNodeDisappear";
	public static string TouchMaskNodeTouchDistributeNotification = "TouchMaskNodeTouchDistributeNotification"; 
}
