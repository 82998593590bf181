/*
 * Holds the NotificationCenter names used for resource events; each constant's value equals its
 * own name, so posters and listeners share one string.
 */
using UnityEngine;

public class ResourcesNotification {
	public const string ResourcesUIReloadNotification      = "ResourcesUIReloadNotification";
    public const string ResourcesDataReloadNotification    = "ResourcesDataReloadNotification";
	public const string CheckResourceResult = "CheckResourceResult";
	public const string HandselHonourResult = "HandselHonourResult";
	public const string AcceptHonourResult = "AcceptHonourResult";
	public const string FinishWatchingAdsResult = "FinishWatchingAdsResult";
}
