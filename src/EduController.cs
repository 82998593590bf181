/*
 * Runs the main hub screen, whose UI is a FairyGUI panel. Awake adds a fixed list of UI packages
 * and skeleton assets to CacheManager, and OnDestroy removes the same list, so the two lists must
 * be kept in step. Start takes the panel's UI_EduMainNode, wires each button to a handler that
 * opens a popup window through PopupDataHandler, and sets badges and the button layout from the
 * data handlers. After that, notification callbacks and a repeating timer keep the screen current
 * by calling the same reload helpers. The VIP flag is the one piece of shared state: the timer
 * compares it on every tick, and its setter queues popup options.
 */
using UnityEngine;
using System.Collections.Generic;

using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;

using Desc_Base;
using Desc_Common;
using Desc_EduMain;

public class EduController : MonoBehaviour {
	/// <summary>
	/// Set in Start from the panel's ui. Every helper dereferences it, so none of them may run
	/// before Start has assigned it.
	/// </summary>
	private UI_EduMainNode _mainView = null;
	/// <summary>
	/// Hold the designed y positions of the free-energy button and the gift-pack button. Start
	/// reads them before ReloadRightButton first moves the gift-pack button.
	/// </summary>
	private float _buttonY2 = 0;
	private float _buttonY3 = 0;

	private bool _hadVIP = false;
	/// <summary>
	/// Side effects run on every assignment, even when the value does not change. That is why
	/// UpdateTimeHandle assigns only when the stored value differs.
	/// </summary>
	public bool HadVIP {
		get {
			return _hadVIP;
		}
		set {
			_hadVIP = value;

			// True clears the GiftPackVIPShowPopup user default. False queues the VIP gift-pack
			// popup option, but only when the VIP item has a nonzero EffectiveTimeStamp.
			if (_hadVIP) {
				Common.SetBoolToUserDefaults (false, "GiftPackVIPShowPopup");
			}
			else {
				// itemData is used without a null check, so GetItemData must return an item for
				// ItemId.VIP.
				ItemData itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData (ItemId.VIP);
				if (itemData.EffectiveTimeStamp != 0) {
					DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption (PopupNodeOption.PopupNodeOptionVIPGiftPack);
				}
			}
		}
	}
	/// <summary>
	/// Undoes Awake and Start. It releases the same packages and skeleton assets that Awake added,
	/// stops the timer, clears the global view reference, and drops every notification registration
	/// so no callback reaches the destroyed view.
	/// </summary>
	private void OnDestroy() {
		Common.Log ("EduController 释放了");

		// 释放资源
		CacheManager.RemovePackage ("Desc_Common");
		CacheManager.RemovePackage ("Desc_CommonBackground");
		CacheManager.RemovePackage ("Desc_Icon");
		CacheManager.RemovePackage ("Desc_Reward");
		CacheManager.RemovePackage ("Desc_UserSetName");
		CacheManager.RemovePackage ("Desc_EmotionUI");
		CacheManager.RemovePackage ("Resource_PVPGameOverUI");
		CacheManager.RemovePackage ("Resource_CommonBackground");
		CacheManager.RemovePackage ("Resource_Common");
		CacheManager.RemovePackage ("Resource_Icon");
		CacheManager.RemovePackage ("Resource_Reward");
		CacheManager.RemovePackage ("Resource_EmotionUI");
		CacheManager.RemovePackage ("SensitivityUI");
		CacheManager.RemovePackage ("Resource_AreaMap");
		CacheManager.RemovePackage ("Resource_AreaMapBackground");
		CacheManager.RemovePackage ("Resource_AreaMapOptimize");
		CacheManager.RemovePackage ("Resource_AreaMap1");
		CacheManager.RemovePackage ("Resource_AreaMap2");
		CacheManager.RemovePackage ("Resource_AreaMap3");
		CacheManager.RemovePackage ("Resource_AreaMap4");
		CacheManager.RemovePackage ("Desc_AreaMap");
		CacheManager.RemovePackage ("Desc_EduMain");
		CacheManager.RemovePackage ("Resource_EduMain");
		CacheManager.RemovePackage ("Resource_EduHeroMonster");
		CacheManager.RemovePackage ("Resource_IAPIcon");
		CacheManager.RemovePackage ("Resource_SpaceShip");
		CacheManager.RemovePackage ("Resource_Friend");
		CacheManager.RemovePackage ("Desc_EduHeroMonster");
		CacheManager.RemovePackage ("Desc_SpaceShip");
		CacheManager.RemovePackage ("Desc_Shop");
		CacheManager.RemovePackage ("Desc_Friend");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_18");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_114");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_115");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_120");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_10");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_124");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_125");
		CacheManager.RemoveSkeletonDataAsset ("eft_ui_148");

		// Removal uses the same method reference that Start passed to Timers.inst.Add, which is
		// what stops the repeating tick.
		Timers.inst.Remove (UpdateTimeHandle);
		GlobalController.Instance.EduMainNode = null;

		NotificationCenter.Default.RemoveRegister (this);
	}

	/// <summary>
	/// Runs before Start, so the packages are already cached when the panel's UI is built and when
	/// Start casts its children. The second argument to AddSkeletonDataAsset is 1 for eft_ui_10 and
	/// eft_ui_124 and 2 for the rest.
	/// </summary>
	private void Awake() {
		CacheManager.AddPackage ("Desc_Common");
		CacheManager.AddPackage ("Desc_CommonBackground");
		CacheManager.AddPackage ("Desc_Icon");
		CacheManager.AddPackage ("Desc_Reward");
		CacheManager.AddPackage ("Desc_UserSetName");
		CacheManager.AddPackage ("Desc_EmotionUI");
		CacheManager.AddPackage ("Resource_PVPGameOverUI");
		CacheManager.AddPackage ("Resource_CommonBackground");
		CacheManager.AddPackage ("Resource_Common");
		CacheManager.AddPackage ("Resource_Icon");
		CacheManager.AddPackage ("Resource_Reward");
		CacheManager.AddPackage ("Resource_EmotionUI");
		CacheManager.AddPackage ("SensitivityUI");
		CacheManager.AddPackage ("Resource_AreaMap");
		CacheManager.AddPackage ("Resource_AreaMapBackground");
		CacheManager.AddPackage ("Resource_AreaMapOptimize");
		CacheManager.AddPackage ("Resource_AreaMap1");
		CacheManager.AddPackage ("Resource_AreaMap2");
		CacheManager.AddPackage ("Resource_AreaMap3");
		CacheManager.AddPackage ("Resource_AreaMap4");
		CacheManager.AddPackage ("Desc_AreaMap");
		CacheManager.AddPackage ("Desc_EduMain");
		CacheManager.AddPackage ("Resource_EduMain");
		CacheManager.AddPackage ("Resource_EduHeroMonster");
		CacheManager.AddPackage ("Resource_IAPIcon");
		CacheManager.AddPackage ("Resource_SpaceShip");
		CacheManager.AddPackage ("Resource_Friend");
		CacheManager.AddPackage ("Desc_EduHeroMonster");
		CacheManager.AddPackage ("Desc_SpaceShip");
		CacheManager.AddPackage ("Desc_Shop");
		CacheManager.AddPackage ("Desc_Friend");
		CacheManager.AddSkeletonDataAsset ("eft_ui_18", 2);
		CacheManager.AddSkeletonDataAsset ("eft_ui_114", 2);
		CacheManager.AddSkeletonDataAsset ("eft_ui_115", 2);
		CacheManager.AddSkeletonDataAsset ("eft_ui_120", 2);
		CacheManager.AddSkeletonDataAsset ("eft_ui_10", 1);
		CacheManager.AddSkeletonDataAsset ("eft_ui_124", 1);
		CacheManager.AddSkeletonDataAsset ("eft_ui_125", 2);
		CacheManager.AddSkeletonDataAsset ("eft_ui_148", 2);
	}

	private void Start() {
		GlobalController.Instance.SetMultiTouchEnabled (false);

		UIPanel panel = GetComponent<UIPanel> ();
		// The as casts here and below give null when the object is of another type, and the
		// following member accesses would then throw. The panel must therefore be built from
		// UI_EduMainNode.
		_mainView = panel.ui as UI_EduMainNode;
		// Published globally so other code can reach this view. OnDestroy sets it back to null.
		GlobalController.Instance.EduMainNode = _mainView;

		_mainView.MakeFullScreen ();

		_mainView.m_sideButton.onClick.Add (SideEvent);
		_mainView.m_friendButton.onClick.Add (FriendEvent);
		_mainView.m_rankButton.onClick.Add (RankEvent);
		_mainView.m_battleButton.onClick.Add (BattleEvent);
		_mainView.m_messageNode.m_messageButton.onClick.Add(MessageEvent);
		_mainView.m_thirdIdBindButton.onClick.Add(ThirdIdBindEvent);
		_mainView.m_freeEnergyButton.onClick.Add(FreeEnergyBtnEvent);
		_mainView.m_facebookLikeButton.onClick.Add (FacebookLikeEvent);

		GiftPackButton giftPackButton = _mainView.m_giftPackButton as GiftPackButton;
		// The gift-pack button starts hidden, and no code in this class makes it visible again.
		giftPackButton.visible = false;
		giftPackButton.onClick.Add(GiftPackEvent);


		// These must be read before the first ReloadRightButton call. After that call,
		// m_giftPackButton.y may already hold the shifted position.
		_buttonY2 = _mainView.m_freeEnergyButton.y;
		_buttonY3 = _mainView.m_giftPackButton.y;
		ReloadRightButton ();

		RecordListReload ();

		SpaceShipEduNode spaceShipNode = _mainView.m_spaceShipNode as SpaceShipEduNode;
		spaceShipNode.Reload ();

		MainTopUI topUI = _mainView.m_topUI as MainTopUI;
		topUI.ReloadUI (UIProtocol.ResourceReloadDefault);

		CheckSkipGuide();

		// Popup options are checked first and then triggered, both with true.
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckPopupOption (true);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.TriggerPopupOption (true);

		SingletonData<ServerInterface>.Instance.CheckSyncData ();

		MessageViewReload ();
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.ReloadHighestScoreData ();
		CheckHadNewIcon ();

		_mainView.m_holdBackButton.visible = false;

		// Assigning through the property runs the setter's side effects once at startup. It also
		// seeds _hadVIP for the timer's later comparisons.
		HadVIP = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP ();

		// Uses an interval of 10 and a repeat count of -1. It stays registered until OnDestroy
		// removes UpdateTimeHandle.
		Timers.inst.Add (10, -1, UpdateTimeHandle);

		CheckHadRankButton ();
		CheckHadFacebookLike ();

		// Every registration passes this as its owner, which lets OnDestroy remove them all with a
		// single RemoveRegister call.
		NotificationCenter.Default.Register ("RewardClaimNotification", this, (NotificationMessage msg) => {
			RewardClaim(msg);
		});

		NotificationCenter.Default.Register ("ReceiveMessageNotification", this, (NotificationMessage msg) => {
			MessageViewReload ();
		});

		NotificationCenter.Default.Register ("ViewMessageNotification", this, (NotificationMessage msg) => {
			MessageViewReload ();
		});

		NotificationCenter.Default.Register ("AddViewMessageNotification", this, (NotificationMessage msg) => {
			MessageViewReload ();
		});

		NotificationCenter.Default.Register ("RecordListReloadNotification", this, (NotificationMessage msg) => {
			RecordListReload ();
		});

		NotificationCenter.Default.Register ("OptionUpdate", this, (NotificationMessage msg) => {
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.TriggerPopupOption (true);
		});

		NotificationCenter.Default.Register ("EmailDataReloadNotification", this, (NotificationMessage msg) => {
			CheckHadNewIcon ();
		});

		NotificationCenter.Default.Register ("PendingsDataReloadNotification", this, (NotificationMessage a) => {
			ReloadRightButton ();
		});

		NotificationCenter.Default.Register ("AreaDataReloadNotification", this, (NotificationMessage a) => {
			ReloadRightButton ();
		});

		// ReloadData recomputes every badge and button state at once, and it may also queue the
		// daily popup.
		NotificationCenter.Default.Register ("ReloadData", this, (NotificationMessage a) => {
			CheckHadRankButton ();
			ReloadRightButton ();
			CheckHadFacebookLike ();
			CheckHadNewIcon ();
			CheckAddPopupOption ();
		});

		NotificationCenter.Default.Register ("UserLikeFacebookNotification", this, (NotificationMessage a) => {
			CheckHadFacebookLike ();
		});

		NotificationCenter.Default.Register ("UserGetLikeFacebookRewardNotification", this, (NotificationMessage a) => {
			CheckHadFacebookLike ();
		});

		NotificationCenter.Default.Register ("DailyDataGetDailyRewardNotification", this, (NotificationMessage a) => {
			CheckHadNewIcon ();
		});
	}

	/// <summary>
	/// Queues the daily popup at most once while the flag holds. Inside the branch isUnlock is
	/// true, so DailyDataHandler.IsUnlock becomes true and later ReloadData calls skip the branch.
	/// It is also skipped once every daily reward has been taken.
	/// </summary>
	private void CheckAddPopupOption() {
		bool isUnlock = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked ("dailyReward");
		if (isUnlock && !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsUnlock && !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsGetAllReward) {
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption (PopupNodeOption.PopupNodeDaily);
			DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsUnlock = isUnlock;
		}
	}

	/// <summary>
	/// First picks the bottom-bar page from the rank unlock. It then flags the rank button when
	/// NewRank exceeds OldRank: OldRank 3 and NewRank 5 shows the badge, while equal values do not.
	/// This method never clears the badge; RankEvent does.
	/// </summary>
	private void CheckHadRankButton() {
		bool isUnlock = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.RankButtonIsUnlock ();
		_mainView.m_bottomButtonStatus.selectedPage = isUnlock ? "hadRankButton" : "noRankButton";

		int oldRank = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.OldRank;
		int newRank = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.NewRank;
		if (newRank > oldRank) {
			UI_EduFunctionButton rankButtonNode = _mainView.m_rankButton as UI_EduFunctionButton;
			rankButtonNode.m_hasMessage.selectedPage = "YES";
			NewIconNode newIconNode = rankButtonNode.m_newIcon as NewIconNode;
			newIconNode.PlayUI1 ();
		}
	}

	/// <summary>
	/// Each call recomputes visibility from scratch. A status of 0 or 3 hides the button, 2 shows
	/// it with the new marker, and any other value shows it without the marker. When facebookLike
	/// is locked, the button is hidden.
	/// </summary>
	private void CheckHadFacebookLike() {
		bool isUnlock = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked ("facebookLike");
		if (isUnlock) {
			int status = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetFacebookLikeRewardStatus ();
			_mainView.m_facebookLikeButton.visible = true;
			_mainView.m_facebookLikeButton.m_isNew.visible = false;
			if (status == 3 || status == 0) {
				_mainView.m_facebookLikeButton.visible = false;
			}
			else if (status == 2) {
				_mainView.m_facebookLikeButton.m_isNew.visible = true;
			}
		}
		else {
			_mainView.m_facebookLikeButton.visible = false;
		}

	}

	/// <summary>
	/// Shows the bind button according to the facebookGift unlock. When free energy cannot be
	/// shown, the gift-pack button moves up to the saved y of the free-energy button and takes its
	/// slot. Otherwise it goes back to its own saved y.
	/// </summary>
	private void ReloadRightButton () {
		bool hasFreeEnergy = FreeEnergyButton.CanShow ();
		bool isUnlockedFacebookGift = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked ("facebookGift");

		_mainView.m_thirdIdBindButton.visible = isUnlockedFacebookGift;
		if (!hasFreeEnergy) {
			_mainView.m_freeEnergyButton.visible = false;
			_mainView.m_giftPackButton.y = _buttonY2;
		} else {
			_mainView.m_freeEnergyButton.visible = true;
			_mainView.m_giftPackButton.y = _buttonY3;
		}
	}

	/// <summary>
	/// Runs on each timer tick. It refreshes resources, fostering and the shop's top button, then
	/// checks VIP. The setter runs, and ItemDataReloadNotification is posted, only when GetVIP
	/// differs from the stored flag.
	/// </summary>
	private void UpdateTimeHandle(object param) {
		DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.CheckResource (false);
		DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.RefreshFostering ();
		DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.UpdateTopButtonUI ();

		if (_hadVIP != DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP ()) {
			HadVIP = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP ();
			NotificationCenter.Default.Post ("ItemDataReloadNotification", null);
		}
	}

	/// <summary>
	/// Opens the name window only outside production, only when the guide list is empty, and only
	/// when finishOpenCG does not convert to true (the conversion defaults to false). The window
	/// gets a user name and a bound flag of true only when both PlatformKey and PlatformId are
	/// non-null; otherwise it gets null and false.
	/// </summary>
	private void CheckSkipGuide() {
		if (!CommonConfig.IsProduction()) {
			if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.GuideDataList.Count == 0) {
				bool showCG = ObjectConvert.toBool (DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.GetUserData("finishOpenCG"), false);
				if (!showCG) {
					string userName = null;
					bool bindedFacebook = false;
					if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey != null && DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformId != null) {
						bindedFacebook = true;
						userName = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserName ();
					}
					UserSetNameMainWindow userSetNameMainWindow = new UserSetNameMainWindow (userName, "update", bindedFacebook);
					DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (userSetNameMainWindow);
				}
			}
		}
	}

	/// <summary>
	/// The side-button marker shows when there is new mail. It also shows when rewardStatus is
	/// false and not all daily rewards have been taken.
	/// </summary>
	private void CheckHadNewIcon() {
		bool isShow = DataHandler <EmailDataHandler, Dictionary<string, object>>.Instance.CheckHadNewMail () || (DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.rewardStatus == false && DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsGetAllReward == false);
		_mainView.m_sideButton.m_newIcon.visible = isShow;
	}

	/// <summary>
	/// Sets the friend button's message page from friend messages or boss-invite messages. It then
	/// plays the new-icon animation on every call, whether or not a message exists.
	/// </summary>
	private void MessageViewReload () {
		bool isShow = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasFriendMessage () ||
					  DataHandler < MessageDataHandler, Dictionary<string, object>>.Instance.HasFriendBossInviteMessage ();

		UI_EduFunctionButton friendBtn = _mainView.m_friendButton as UI_EduFunctionButton;
		friendBtn.m_hasMessage.selectedPage = isShow ? "YES" : "NO";

		NewIconNode newIconNode = friendBtn.m_newIcon as NewIconNode;
		newIconNode.PlayUI1 ();
	}

	/// <summary>
	/// Only the first record is shown. With no records, the text is set to a localized placeholder.
	/// A first record of type surprise shows its colored userName followed by a localized phrase.
	/// Any other type leaves the previous text in place.
	/// </summary>
	private void RecordListReload() {
		if (DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RecordList.Count == 0) {
			_mainView.m_messageNode.m_n2.text =Common.LocalizedStringForKey ("没有记录");
		} else {
			Dictionary<string, object> data = ObjectConvert.toDictionary (DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RecordList [0]);
			string userName = DictionaryConvert.stringValue<string, object> (data, "userName");
			string type = DictionaryConvert.stringValue<string, object> (data, "type");

			// Wraps the name in UBB color markup; a userName of x becomes
			// [color=#00fff0]x[/color].
			string key = string.Format ("[color=#00fff0]{0}[/color]", userName);
			if (type.Equals ("surprise")) {
				string recordStr = string.Format (Common.LocalizedStringForKey ("{0}{1}"), key, Common.LocalizedStringForKey ("偷袭了你"));
				_mainView.m_messageNode.m_n2.text = recordStr;
			}
		}
	}

	private void SideEvent() {
		SideMainWindow sideWindow = new SideMainWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (sideWindow);
	}

	private void FriendEvent() {
		// Sets the addFriend scene on UserDataHandler before the friend window is built.
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AddFriendScene = "addFriend";
		FriendWindow friendWindow = new FriendWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (friendWindow);
	}

	private void RankEvent() {
		UI_EduFunctionButton rankButtonNode = _mainView.m_rankButton as UI_EduFunctionButton;
		rankButtonNode.m_hasMessage.selectedPage = "NO";

		// Marks the current rank as seen, so CheckHadRankButton stops flagging the button until
		// NewRank rises past this value.
		DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.OldRank = DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.NewRank;

		RankWindow rankWindow = new RankWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (rankWindow);
	}

	private void BattleEvent() {
		NotificationCenter.Default.Post ("GuideInHideGesturesNotification");

		// The two logs bracket window creation and ShowWindow with realtimeSinceStartup, so their
		// difference is the time taken in seconds.
		Debug.Log ("area map init start: " + Time.realtimeSinceStartup);
		AreaMapWindow window = new AreaMapWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		Debug.Log ("area map init stop: " + Time.realtimeSinceStartup);
	}

	private void MessageEvent() {
		BattleRevengeWindow window = new BattleRevengeWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	private void ThirdIdBindEvent() {
		// Both the bind scene and the invite scene are set to inviteFriend before the gift window
		// opens.
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.BindScene = "inviteFriend";
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.InviteScene = "inviteFriend";
		FacebookGiftPopupWindow window = new FacebookGiftPopupWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	private void FreeEnergyBtnEvent() {
		AddFriendRewardMainWindow window = new AddFriendRewardMainWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	private void FacebookLikeEvent() {
		FacebookLikeMainWindow window = new FacebookLikeMainWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	/// <summary>
	/// Builds a single reward group from the notification, using Source as its title and UserInfo
	/// as its reward list. If UserInfo converts to null, no window is shown.
	/// </summary>
	private void RewardClaim(NotificationMessage msg) {
		string title = ObjectConvert.toString(msg.Source);
		List<object> rewards = ObjectConvert.toList(msg.UserInfo);
		if (rewards == null) {
			return;
		}
		List<object> rewardGroups = new List<object>{
			new Dictionary<string, object>{{"title", title}, {"rewards", rewards}}
		};

		RewardWindow window = new RewardWindow(rewardGroups);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	/// <summary>
	/// Opens the gift-pack window for the pack that GetAllGiftPackExpireTime returns. A null result
	/// does nothing.
	/// </summary>
	private void GiftPackEvent() {
		GiftPackData data = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetAllGiftPackExpireTime ();
		if (data != null) {
			GiftPackMainWindow giftPackWindow = new GiftPackMainWindow (data.GiftPackId);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (giftPackWindow);
		}
	}
}
