/*
 * Collects string keys as public static fields on one class, each value spelled exactly like its
 * field name, so a key can be found by searching for either. Nothing here sends, receives or reads
 * them, and every value differs from all the others. The fields are static but neither const nor
 * readonly, so any code can reassign one at runtime and later reads see the new value.
 */
using UnityEngine;

public class EventNotification {

	/// <summary>
	/// These three keys share the Web prefix with the error and loading keys further down, but
	/// every value is unique, so none can be mistaken for another in a string comparison.
	/// </summary>
	public static string WebGetServerURLNoticeNotification = "WebGetServerURLNoticeNotification";
	public static string WebGetNoticesNoticeNotification = "WebGetNoticesNoticeNotification";
	public static string WebDownloadServerConfigFinishNotification = "WebDownloadServerConfigFinishNotification";

	/// <summary>
	/// Blank lines and alignment only group the fields visually; each is a plain literal, so
	/// declaration order has no effect on any value.
	/// </summary>
	public static string ResourceUpdateBeginNoticeNotification 	 = "ResourceUpdateBeginNoticeNotification";
	public static string TapToContinueNoticeNotification 		 = "TapToContinueNoticeNotification";
	public static string ResourceUpdateEndNoticeNotification 	 = "ResourceUpdateEndNoticeNotification";

	public static string InputNickNameCommonLoginNotification = "InputNickNameCommonLoginNotification";

	/// <summary>
	/// UserReloadSceneUINotification and ReloadSceneUIViewNotification name similar actions yet are
	/// distinct strings, so code that checks one will not react to the other.
	/// </summary>
	public static string UserReloadSceneUINotification = "UserReloadSceneUINotification";
	public static string ReloadSceneUIViewNotification = "ReloadSceneUIViewNotification";
	public static string ReloadResourcesDIYUIViewNotification = "ReloadResourcesDIYUIViewNotification";
	public static string EditorMenuUIHideNotification = "EditorMenuUIHideNotification";
	public static string EditorMenuUIShowNotification = "EditorMenuUIShowNotification";
	public static string ObserverGetDataNotification = "ObserverGetDataNotification";
	public static string AsynchronousDownloadNotification = "AsynchronousDownloadNotification";
	public static string MissionShowNodeNotification = "MissionShowNodeNotification";
	public static string AchievementShowNodeNotification = "AchievementShowNodeNotification";
	public static string MissionReloadDataNotification = "MissionReloadDataNotification";

	/// <summary>
	/// Monster keys appear in three separate blocks in this class; a new key must also differ in
	/// value, since the compiler only rejects a duplicate field name, not a duplicate string.
	/// </summary>
	public static string UnlockMonsterNotification = "UnlockMonsterNotification";
	public static string OperationDirectionChangeNotification = "OperationDirectionChangeNotification";
	public static string TimeMonsterTimeOutNotification = "TimeMonsterTimeOutNotification";
	public static string MonsterUpgradeNotification = "MonsterUpgradeNotification";

    public static string MonsterReloadNewNotification = "MonsterReloadNewNotification";
	public static string CollectItemReloadMonsterNotification = "CollectItemReloadMonsterNotification";
	public static string OpenTimeBoxNotification = "OpenTimeBoxNotification";
	public static string CollectEventNotification = "CollectEventNotification";
    public static string HeroSkinUnLockNotification = "HeroSkinUnLockNotification";
    public static string HeroSkinNewNotification = "HeroSkinNewNotification";
    public static string HeroSkinUpgradeNotification = "HeroSkinUpgradeNotification";
	public static string IAPShopTabChangeNotification = "IAPShopTabChangeNotification";
	public static string BuyUserHeadGiftBagNotification = "BuyUserHeadGiftBagNotification";
	public static string BuySkinGiftBagNotification = "BuySkinGiftBagNotification";
	public static string UserHeadUpdateIsNewNotification = "UserHeadUpdateIsNewNotification";
	public static string RankUploadResultsNotification = "RankUploadResultsNotification";
    public static string BossRankReloadViewNotification = "BossRankReloadViewNotification";
	public static string ServerMessageNotification = "ServerMessageNotification";
	public static string RankBtnIsNewTipsNotification = "RankBtnIsNewTipsNotification";
	public static string MonsterEventReloadFinishNotification = "MonsterEventReloadFinishNotification";
	public static string CasinoReloadViewNotification = "CasinoReloadViewNotification";
	public static string AchievementCanClaimRewardNotification = "AchievementCanClaimRewardNotification";
	public static string ChristmasGiftBagReloadNotification = "ChristmasGiftBagReloadNotification";

	public static string ChangeHeroSkinToBattlePrepareNotification = "ChangeHeroSkinToBattlePrepareNotification";
    
    public static string MonsterAddNotification = "MonsterAddNotification";
    public static string MonsterPowerUpReloadNotification = "MonsterPowerUpReloadNotification";
    public static string MonsterEvolveReloadNotification = "MonsterEvolveReloadNotification";
    public static string MonsterAwakeReloadNotification = "MonsterAwakeReloadNotification";
    public static string MonsterCapacityExpandNotification = "MonsterCapacityExpandNotification";
    public static string MonsterDeleteNotification = "MonsterDeleteNotification";

	/// <summary>
	/// WebSeverRequestErrorNotification carries the same spelling in its name and its value;
	/// editing only one side would break the name-equals-value pattern the rest of the class
	/// follows.
	/// </summary>
	public static string WebSeverRequestErrorNotification = "WebSeverRequestErrorNotification";
	public static string WebLoadingViewNotification = "WebLoadingViewNotification";
	public static string GameReloadClearDataNotification = "GameReloadClearDataNotification";
	public static string ReloadWebLoadingNotification = "ReloadWebLoadingNotification";
	public static string GameInternetOfflineNotification = "GameInternetOfflineNotification";

    /// <summary>
    /// WebServerErrorNotification is a separate key from WebSeverRequestErrorNotification above;
    /// the two values differ, so they never match each other.
    /// </summary>
    public static string WebServerErrorNotification = "WebServerErrorNotification";

	public static string WebRankBossGetNotification = "WebRankBossGetNotification";
	public static string WebRankScoreGetNotification = "WebRankScoreGetNotification";
	public static string WebRankScoreBossSetNotification = "WebRankScoreBossSetNotification";

	public static string BattleResourceUpdateAnimationNotification = "BattleResourceUpdateAnimationNotification";

	/// <summary>
	/// The two Ads keys differ only in their last word before Notification, Closed versus Click.
	/// </summary>
	public static string AdsSupersonicRVAdClosedNotification = "AdsSupersonicRVAdClosedNotification";
	public static string AdsSupersonicRVAdClickNotification = "AdsSupersonicRVAdClickNotification";

	public static string NpcNodeTouchInsideNotification = "NpcNodeTouchInsideNotification";
	public static string BackHomeNotification = "BackHomeNotification";

	public static string GestureLearnEndBtnShowNotification = "GestureLearnEndBtnShowNotification";
	public static string GameOverStatusCompleteNotification = "GameOverStatusCompleteNotification";
	public static string GameGuideEndNotification = "GameGuideEndNotification";

	/// <summary>
	/// Being static, these strings belong to the class and are set when it is initialized; an
	/// EventNotification instance gives no access to them.
	/// </summary>
	public static string SprintBgSectionChangeNotification = "SprintBgSectionChangeNotification";

}
