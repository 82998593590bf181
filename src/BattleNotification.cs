/// <summary>
/// Names of the battle notifications posted through NotificationCenter by BattleDataHandler. Each
/// value equals its constant's name, including the spelling of SpeceShipEndResultNotification.
/// </summary>
public class BattleNotification
{
	public const string FriendBossOpenNotification = "FriendBossOpenNotification";
	public const string FriendBossStartNotification = "FriendBossStartNotification";
	public const string FriendBossEndResultNotification = "FriendBossEndResultNotification";
	public const string EnterSpaceShipDashNotification = "EnterSpaceShipDashNotification";
	public const string SpeceShipEndResultNotification = "SpeceShipEndResultNotification";
	public const string FlightShootStartNotification = "FlightShootStartNotification";
	public const string FlightShootEndNotification = "FlightShootEndNotification";


}
