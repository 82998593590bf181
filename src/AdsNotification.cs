/// <summary>
/// Defines two constant string keys, each equal to its own field name.
/// </summary>
public class AdsNotification
{
    public const string RequestAdResult = "RequestAdResult";
    public const string PlayAdResult = "PlayAdResult";
}
