/// <summary>
/// Notification name key for reloading unlock-system data, with the generic value "ReloadData".
/// </summary>
public class UnlockSystemNotification
{
    public const string ReloadData = "ReloadData";
}
