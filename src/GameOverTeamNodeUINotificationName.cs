/*
 * Holds one static notification-name string whose value equals its field name.
 */
using System;

public class GameOverTeamNodeUINotificationName
{
	public GameOverTeamNodeUINotificationName()
	{

	}

	public static String PlayGameOverTeamNodeUIShowExp = "PlayGameOverTeamNodeUIShowExp";
}
