/*
 * Notification names that IAPManager posts through NotificationCenter.
 */
namespace BraleTro {
	public class IAPNotification {

		public const string PurchaseInitialized = "PurchaseInitialized";
		public const string PurchaseFailed = "PurchaseFailed";
	}
}
