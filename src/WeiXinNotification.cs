/// <summary>
/// Holds notification names for the WeiXin login and token steps; each string equals its field
/// name, so posting and observing code must use these same values.
/// </summary>
public class WeiXinNotification{
    public static readonly string WeiXinLoginCompleteNotification = "WeiXinLoginCompleteNotification";
	public static readonly string WeiXinGetAccessTokenCompleteNotification = "WeiXinGetAccessTokenCompleteNotification";
    public static readonly string WeiXinRefreshTokenCompleteNotification = "WeiXinRefreshTokenCompleteNotification";
    public static readonly string WeiXinCheckAccessTokenCompleteNotification = "WeiXinCheckAccessTokenCompleteNotification";
}
