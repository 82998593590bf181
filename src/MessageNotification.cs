/*
 * Defines notification names for receiving, adding view and viewing messages.
 */
using MiviZo;
using QuavoLin.NotificationCenter;

public class MessageNotification
{
	public const string ReceiveMessageNotification = "ReceiveMessageNotification";
	public const string AddViewMessageNotification = "AddViewMessageNotification";
	public const string ViewMessageNotification = "ViewMessageNotification";
}
