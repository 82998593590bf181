/// <summary>
/// Holds one public static notification name whose string value equals its own field name; the
/// constructor does nothing.
/// </summary>
public class GlobalNotification
{
    public GlobalNotification()
    {
    }
    public static string GlobalUpdateAvatarCompleteNotification = "GlobalUpdateAvatarCompleteNotification";
}
