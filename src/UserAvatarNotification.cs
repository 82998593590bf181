/// <summary>
/// Holds the notification name for a completed avatar update.
/// </summary>
public class UserAvatarNotification {
	public UserAvatarNotification() {}
	
	public static string UpdateAvatarCompleteNotification = "UpdateAvatarCompleteNotification"; 
}
