/// <summary>
/// Holds ReloadStatus, a string constant equal to its own name.
/// </summary>
public class ServerNotification
{

	public const string ReloadStatus = "ReloadStatus";

	public ServerNotification()
	{
	}
}
