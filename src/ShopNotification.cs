/*
 * Holds shop-related notification names for NotificationCenter; each value matches its constant
 * name exactly.
 */
using UnityEngine;

public class ShopNotification {
    public const string ReloadNotification = "ReloadNotification";
	public const string BuyProductNotification = "BuyProductNotification";
    public const string ReloadMainTopUIHonourButtonViewNotification = "ReloadMainTopUIHonourButtonViewNotification";
    public const string UnlockSlotNotification = "UnlockSlotNotification";
}
