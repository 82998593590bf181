/*
 * Names for the team-data reload notifications; each value matches its field name.
 */
using UnityEngine;


public class BattlePrepareNotification
{
	public const string ReloadTeamDataNotification = "ReloadTeamDataNotification";
	public const string ReloadFriendListTeamDataNotification = "ReloadFriendListTeamDataNotification";
}
