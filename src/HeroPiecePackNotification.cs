/*
 * Defines the notification names for reloading hero piece pack data and finished pack openings.
 */
using MiviZo;
using QuavoLin.NotificationCenter;

public class HeroPiecePackNotification
{
	public const string ReloadHeroPiecePackDataNotification = "ReloadHeroPiecePackDataNotification";
	public const string OpenHeroPiecePackCompleteNotification = "OpenHeroPiecePackCompleteNotification";
}
