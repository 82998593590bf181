/*
 * Queues pending popups as bit flags and, when the home scene is idle, opens the first pending one
 * in a fixed priority order. There are two flag sets: _popOption for home popups and _popMapOption
 * for area-map popups. The Check*, Add* and Remove* methods set or clear flags from other
 * handlers' state. TriggerPopupOption and TriggerMapOption read the flags, clearing each one as
 * they reach it. Every window is opened through ShowWindow, and the lookup helpers scan GRoot's
 * children from the top down. UpdateResource pauses or resumes resource display on a named window
 * and then broadcasts a reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using FairyGUI;
using QuavoLin.NotificationCenter;
using MiviZo;

sealed class PopupDataHandler : DataHandler<PopupDataHandler, Dictionary<string, System.Object>>
{
	/// <summary>
	/// Pending home popups as OR-ed PopupNodeOption flags. TriggerPopupOption clears a flag once it
	/// examines it, even when that flag's window is then not shown.
	/// </summary>
	PopupNodeOption _popOption;
	/// <summary>
	/// Pending area-map popups. It starts at the enum's default value and is consumed by
	/// TriggerMapOption.
	/// </summary>
	PopupMapOption  _popMapOption;

	public PopupDataHandler()
	{
		_popOption = PopupNodeOption.PopupNodeOptionNone;
	}

	/// <summary>
	/// Queues the battle record popup unless the top window is already the BattleRevengeMainNode
	/// window.
	/// </summary>
	public void CheckPopupBattleRecord()
	{
		PopupWindow topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
		if (topWindow != null && topWindow.ResourceName.Equals("BattleRevengeMainNode")) {
			return;
		}
		AddPopupOption(PopupNodeOption.PopupNodeOptionBattleRecord);
	}

	/// <summary>
	/// Runs the three checks. With initGame false, only the friend request check can still queue
	/// anything, because the other two do nothing without initGame.
	/// </summary>
	public void CheckPopupOption(bool initGame = true)
	{
		CheckFosterOverOption(initGame);
		CheckFriendRequestOption(initGame);
		CheckDailyRewardOption(initGame);
	}

	public void CheckFosterOverOption(bool initGame = true)
	{
		if (initGame) {
			// Queues the foster-over popup only when the fosterage handler has at least one
			// removed entry.
			var removedDatas = FosterageDataHandler.Instance.GetRemovedFosteringData;
            if (removedDatas.Count > 0) {
				AddPopupOption(PopupNodeOption.PopupNodeOptionFosterOver);
            }
		}
	}

	public void CheckFriendRequestOption(bool initGame = true)
	{
		bool isUnlocked = UnlockSystemDataHandler.Instance.IsSystemUnlocked("friendRequestWindow");
        bool isMaxFriendCount = FriendDataHandler.Instance.FriendDatas.Count >= FriendDataHandler.Instance.MaxCount;
        bool isViewed = DictionaryConvert.boolValue(MessageDataHandler.Instance.GetMessageData("friendMessage"), "viewed", false);
		// All three must hold: the system is unlocked, the friend list is below MaxCount, and the
		// friend message is not marked viewed (a missing "viewed" key counts as false).
		if (isUnlocked && !isMaxFriendCount && !isViewed) {
			if (initGame) {
				AddPopupOption(PopupNodeOption.PopupNodeOptionFriendRequest);
			} else {
				// Outside game init, the popup is limited by a stored counter that this method
				// only reads. For example, with RequestPopupLimit 3 and a stored count of 3,
				// nothing is queued.
				int countPopup = Common.IntegerFromUserDefaults(FriendRequestWindow.PopupCountKey);
				if (countPopup < FriendDataHandler.Instance.RequestPopupLimit) {
					AddPopupOption(PopupNodeOption.PopupNodeOptionFriendRequest);
				}
			}
		}
	}

	public void CheckDailyRewardOption(bool initGame = true)
	{
		if (initGame) {
			var isUnlocked = UnlockSystemDataHandler.Instance.IsSystemUnlocked("dailyReward");
			if (isUnlocked && !DailyDataHandler.Instance.IsGetAllReward) {
				// When rewardStatus is already set, nothing is queued, and listeners are told
				// through DailyRewardedNotification instead.
				if(!DailyDataHandler.Instance.rewardStatus) {
					AddPopupOption(PopupNodeOption.PopupNodeDaily);
				}else {
					// 已領取
					NotificationCenter.Default.Post("DailyRewardedNotification");
				}
			}
		}
	}

	/// <summary>
	/// Posts the guide check only when the caller allows it.
	/// </summary>
	void BackHomeNotification(bool closePopupTriggerGuide = true)
	{
		if (closePopupTriggerGuide) NotificationCenter.Default.Post("BackHomeGuideCheckNotification");
	}

	/// <summary>
	/// Opens at most one queued home popup per call, checked in the order below, and returns right
	/// after showing it. Flags not yet reached stay set for a later call.
	/// </summary>
	public void TriggerPopupOption(bool closePopupTriggerGuide = true)
	{
		// Popups are shown only in the scene at build index 1.
		if (SceneManager.GetActiveScene().buildIndex != 1) return;
		
		PopupWindow topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
		// While any popup window is on top, nothing happens and every flag stays queued.
		if (topWindow != null) return;
		
		// During a guide, or before the opening CG has finished, only the guide check runs and no
		// flags are consumed.
		if (GuideDataHandler.Instance.IsGuiding) {
			BackHomeNotification(closePopupTriggerGuide);
			return;
		}
		bool isOpenedCG = CustomizeDataHandler.Instance.GetFinishOpenCG();
		if (!isOpenedCG) {
			BackHomeNotification(closePopupTriggerGuide);
			return;
		}

		// The world map is checked first. After opening AreaMapWindow, the map-specific flags are
		// handled through TriggerMapOption.
		if ((_popOption & PopupNodeOption.PopupNodeOptionWorldMap) != 0)
		{
			// 世界地圖由外部啟動
			_popOption &= ~PopupNodeOption.PopupNodeOptionWorldMap;
			AreaMapWindow areaMapWindow = new AreaMapWindow();
			PopupDataHandler.Instance.ShowWindow(areaMapWindow);

			TriggerMapOption();
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionRate) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionRate;
			RateWindow rateWindow = new RateWindow();
			PopupDataHandler.Instance.ShowWindow(rateWindow);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionDayRankingReport) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionDayRankingReport;
			DayRankingReportWindow dayRankingReportWindow = new DayRankingReportWindow();
			PopupDataHandler.Instance.ShowWindow(dayRankingReportWindow);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionNotice) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionNotice;
			NoticeAlertWindow noticeAlertWindow = new NoticeAlertWindow();
			PopupDataHandler.Instance.ShowWindow(noticeAlertWindow);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionOfflineReward) != 0)
		{
			// The flag is cleared even when OfflineReward is null. In that case the checks fall
			// through to the next option.
			_popOption &= ~PopupNodeOption.PopupNodeOptionOfflineReward;
			if(UserDataHandler.Instance.OfflineReward != null) {
				EspecialRewardWindow rewardWindow = new EspecialRewardWindow("ReLogin");
				PopupDataHandler.Instance.ShowWindow(rewardWindow);
				return;
			}
		}

		// Read once and used by the pending reward check below. That popup needs zero energy and a
		// showable free energy button.
		var energyData = ResourceDataHandler.Instance.GetResourceData("energy");
		if ((_popOption & PopupNodeOption.PopupNodeOptionPendingReward) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionPendingReward;
			if (energyData.Count == 0 && Desc_EduMain.FreeEnergyButton.CanShow()) {
				AddFriendRewardMainWindow window = new AddFriendRewardMainWindow();
				PopupDataHandler.Instance.ShowWindow(window);
				return;
			}
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionFriendRequest) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionFriendRequest;
			FriendRequestWindow window = new FriendRequestWindow();
			PopupDataHandler.Instance.ShowWindow(window);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionBattleRecord) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionBattleRecord;
			BattleRevengeWindow window = new BattleRevengeWindow();
			PopupDataHandler.Instance.ShowWindow(window);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionFosterOver) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionFosterOver;
			FosterageOverWindow window = new FosterageOverWindow();
			PopupDataHandler.Instance.ShowWindow(window);
			return;
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionRevengeGiftPack) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionRevengeGiftPack;
			// Gift packs 2 and 3 form the revenge pair. The popup is skipped when neither is
			// unlocked or when both are bought.
			bool isOpen = true;
			var giftPackData1 = GiftPackDataHandler.Instance.GetGiftPackData(2);
			var giftPackData2 = GiftPackDataHandler.Instance.GetGiftPackData(3);
			if (!giftPackData1.Unlock && !giftPackData2.Unlock)
			{
				isOpen = false;
			}
			if (giftPackData1.IsBought && giftPackData2.IsBought)
			{
				isOpen = false;
			}
			if (isOpen)
			{
				// An open revenge pack also drops the queued VIP gift popup, so the two never
				// follow each other.
				_popOption &= ~PopupNodeOption.PopupNodeOptionVIPGiftPack;
				var unTakeEffectGiftPacks = GiftPackDataHandler.Instance.CheckCanTakeEffectRevengeGiftPack();
				if (unTakeEffectGiftPacks.Count > 0)
				{
					CheckGiftPackWindow checkGiftPackWindow = new CheckGiftPackWindow(0);
					PopupDataHandler.Instance.ShowWindow(checkGiftPackWindow);
					return;
				}
				else if (!giftPackData1.IsExpire || !giftPackData2.IsExpire)
				{
					GiftPackMainWindow giftPackWindow = new GiftPackMainWindow(0);
					PopupDataHandler.Instance.ShowWindow(giftPackWindow);
					return;
				}
			}
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionVIPGiftPack) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionVIPGiftPack;
			var vipItemData = ItemDataHandler.Instance.GetItemData(ItemId.VIP);
			// Gift pack 4 is the VIP pack. It is offered only when the VIP item exists and is not
			// yet enabled.
			if (vipItemData != null && !vipItemData.IsEnabled)
			{
				int key = 4;
				var giftPackData = GiftPackDataHandler.Instance.GetGiftPackData(key); 
				if (!giftPackData.Unlock) {
					BackHomeNotification();	// 檢查強制導遊
					return;
				}
				// The VIP main window is shown once per device. After the stored flag is set,
				// later calls fall through to the remaining checks.
				bool isShowMainWindow = Common.BoolFromUserDefaults("GiftPackVIPShowPopup");
				if (!isShowMainWindow) {
					Common.SetBoolToUserDefaults(true, "GiftPackVIPShowPopup");
					GiftPackMainWindow giftPackWindow = new GiftPackMainWindow(giftPackData.GiftPackId);
					PopupDataHandler.Instance.ShowWindow(giftPackWindow);
					return;
				}
			}
			else
			{
				// This path ends the call with the default guide flag, ignoring the caller's
				// closePopupTriggerGuide. The attacked-reward and daily flags stay queued.
				BackHomeNotification();		// 檢查強制導遊
				return;
			}
		}

		if ((_popOption & PopupNodeOption.PopupNodeOptionAttackedReward) != 0)
		{
			_popOption &= ~PopupNodeOption.PopupNodeOptionAttackedReward;
			// Shown only for a non-null, non-empty reward list. Otherwise the checks fall through.
			if(UserDataHandler.Instance.AttackedReward != null && UserDataHandler.Instance.AttackedReward.Count > 0) {
				EspecialRewardWindow rewardWindow = new EspecialRewardWindow("Presented");
				PopupDataHandler.Instance.ShowWindow(rewardWindow);
				return;
			}
		}

		if ((_popOption & PopupNodeOption.PopupNodeDaily) != 0)
		{
			Common.Log("弹出奖励页");
			_popOption &= ~PopupNodeOption.PopupNodeDaily;
			// The window is skipped if all daily rewards were collected after the flag was queued.
			if(!DailyDataHandler.Instance.IsGetAllReward) {
				DailyRewardWindow rewardWindow = new DailyRewardWindow();
				PopupDataHandler.Instance.ShowWindow(rewardWindow);
				return;
			}
		}

		// Reached only when nothing was shown.
		BackHomeNotification(closePopupTriggerGuide);
	}

	/// <summary>
	/// Bitwise OR, so adding a flag that is already queued changes nothing.
	/// </summary>
	public void AddPopupOption(PopupNodeOption popOption)
	{
		_popOption |= popOption;
	}

	public void RemovePopupOption(PopupNodeOption popOption)
	{
		_popOption &= ~popOption;
	}

	/// <summary>
	/// Map popups need scene 1, no running guide, and the area map on top. The priority order is
	/// Register, EnergyPack, RevengeGiftPack, FreeGift, AttackedReward. Unlike the home path, no
	/// guide notification is posted here.
	/// </summary>
	public void TriggerMapOption()
	{
		if (SceneManager.GetActiveScene().buildIndex != 1) {
			return;
		}
		if (GuideDataHandler.Instance.IsGuiding) return;

		if (!FairyGUI_Getter.IsAreaMapAtTop(GRoot.inst)) return;

		if ((_popMapOption & PopupMapOption.Register) != 0)
		{
			_popMapOption &= ~PopupMapOption.Register;
			string title = Common.LocalizedStringForKey("EnergyNotification");
			// Returns only if the register alert was actually shown. Otherwise the next map option
			// is tried.
			if (NotificationDataHandler.Instance.ShowRegisterAlertNode(title)) return;
		}

		var energyData = ResourceDataHandler.Instance.GetResourceData("energy");
		// 体力礼包
		if ((_popMapOption & PopupMapOption.EnergyPack) != 0)
		{
			_popMapOption &= ~PopupMapOption.EnergyPack;
			AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
			// The energy offer needs an area id above 1 and zero energy. Otherwise the flag is
			// dropped and checking continues.
			if (areaData.AreaId > 1 && energyData.Count == 0)
			{
				var giftPackData = GiftPackDataHandler.Instance.GetGiftPackData(1);
				// Pack 1 opens its main window when it is ready and not yet popped up. A pack that
				// is unlocked but not in effect gets the check window. Any other case goes to the
				// VIP or energy package choice.
				if (giftPackData.Unlock && giftPackData.IsTakeEffect && !giftPackData.IsExpire
					&& !giftPackData.IsBought && !giftPackData.IsPopup) {
					GiftPackMainWindow giftPackWindow = new GiftPackMainWindow(giftPackData.GiftPackId);
					PopupDataHandler.Instance.ShowWindow(giftPackWindow);
				}else if (giftPackData.Unlock && !giftPackData.IsTakeEffect) {
					CheckGiftPackWindow checkGiftPackWindow = new CheckGiftPackWindow(giftPackData.GiftPackId);
					PopupDataHandler.Instance.ShowWindow(checkGiftPackWindow);
				}else {
					var itemData = ItemDataHandler.Instance.GetItemData(ItemId.VIP);
					var modeData = AreaDataHandler.Instance.GetCurrentModeData();
                	int sequenceId = DictionaryConvert.intValue(modeData, "sequenceId");
					int key = 4;
					var giftPackData2 = GiftPackDataHandler.Instance.GetGiftPackData(key);
					var dataDBConfig = UnlockSystemDataHandler.Instance.GetGiftPackUnlockConfig(key.ToString());
					if (dataDBConfig != null) {
						var mode = DictionaryConvert.dictionaryValue(dataDBConfig, "mode");
						var sequenceIndex = DictionaryConvert.intValue(mode, "sequenceIndex");
						var showEndSequenceIndex = DictionaryConvert.intValue(giftPackData2.Config, "showEndSequenceIndex");
						// The VIP pack is offered while the mode's sequenceId lies inside
						// [sequenceIndex, showEndSequenceIndex]. For example, with 5 and 10 as the
						// bounds, a sequenceId of 7 shows pack 4. A sequenceId of 11 shows
						// EnergyPackageMainWindow.
						if (sequenceId >= sequenceIndex && sequenceId <= showEndSequenceIndex && giftPackData2.Unlock && !itemData.IsEnabled) {
							GiftPackMainWindow giftPackWindow = new GiftPackMainWindow(giftPackData2.GiftPackId);
							PopupDataHandler.Instance.ShowWindow(giftPackWindow);
						}else {
							EnergyPackageMainWindow packageWindow = new EnergyPackageMainWindow();
							PopupDataHandler.Instance.ShowWindow(packageWindow);
						}
					}else {
						EnergyPackageMainWindow packageWindow = new EnergyPackageMainWindow();
						PopupDataHandler.Instance.ShowWindow(packageWindow);
					}
				}
				// Every branch above opens exactly one window before returning.
				return;
			}
		}

		// 复仇礼包
		if ((_popMapOption & PopupMapOption.RevengeGiftPack) != 0)
		{
			_popMapOption &= ~PopupMapOption.RevengeGiftPack;
			// Same revenge-pair test as the home path, except that no VIP flag is cleared here.
			bool isOpen = true;
			var giftPackData1 = GiftPackDataHandler.Instance.GetGiftPackData(2);
			var giftPackData2 = GiftPackDataHandler.Instance.GetGiftPackData(3);
			if (!giftPackData1.Unlock && !giftPackData2.Unlock)
			{
				isOpen = false;
			}
			if (giftPackData1.IsBought && giftPackData2.IsBought)
			{
				isOpen = false;
			}
			if (isOpen)
			{
				var unTakeEffectGiftPacks = GiftPackDataHandler.Instance.CheckCanTakeEffectRevengeGiftPack();
				if (unTakeEffectGiftPacks.Count > 0)
				{
					CheckGiftPackWindow checkGiftPackWindow = new CheckGiftPackWindow(0);
					PopupDataHandler.Instance.ShowWindow(checkGiftPackWindow);
					return;
				}
				else if (!giftPackData1.IsExpire || !giftPackData2.IsExpire)
				{
					GiftPackMainWindow giftPackWindow = new GiftPackMainWindow(0);
					PopupDataHandler.Instance.ShowWindow(giftPackWindow);
					return;
				}
			}
		}

		// 免费体力
		if ((_popMapOption & PopupMapOption.FreeGift) != 0)
		{
			_popMapOption &= ~PopupMapOption.FreeGift;
			bool isUnlocked = UnlockSystemDataHandler.Instance.IsSystemUnlocked("facebookGift");
			if (isUnlocked && energyData.Count == 0)		//体力為0，且Facebook解鎖才顯示彈窗
			{
				FacebookGiftPopupWindow window = new FacebookGiftPopupWindow();
				PopupDataHandler.Instance.ShowWindow(window);
				return;
			}
		}

		// This is the last map check, so it needs no return.
		if ((_popMapOption & PopupMapOption.AttackedReward) != 0)
		{
			_popMapOption &= ~PopupMapOption.AttackedReward;
			if(UserDataHandler.Instance.AttackedReward != null && UserDataHandler.Instance.AttackedReward.Count > 0) {
				EspecialRewardWindow rewardWindow = new EspecialRewardWindow("Presented");
				PopupDataHandler.Instance.ShowWindow(rewardWindow);
			}
		}
	}

	public void AddMapOption(PopupMapOption option) {
		_popMapOption |= option;
	}

	public void RemoveMapOption(PopupMapOption option) {
		_popMapOption &= ~option;
	}

	/// <summary>
	/// True when no map popup is pending.
	/// </summary>
	public bool CheckMapOptionNone() {
		return _popMapOption == PopupMapOption.None;
	}

	/// <summary>
	/// Windows are closed first, with their guide trigger disabled, before the socket is cleaned
	/// and the scene at SceneManagerName.Null's index is loaded.
	/// </summary>
	public void ReloadLoadingScene()
	{
		HideAllWindow();
		WebSocketManager.Instance.Clean();
		GlobalController.Instance.LoadNewScene((int)SceneManagerName.Null);
	}

	public void ReloadTransitionScene(SceneManagerName sceneName)
	{
		LoadingWindow loadingWindow = new LoadingWindow(sceneName);
		PopupDataHandler.Instance.ShowWindow(loadingWindow);
	}

	/// <summary>
	/// The single entry point through which this handler opens windows.
	/// </summary>
	public void ShowWindow(PopupWindow window)
	{
		window.Show();
	}

	/// <summary>
	/// Before CloseAndDispose, ClosePopupTriggerGuide is set to false on every PopupWindow child.
	/// Non-popup children are left alone.
	/// </summary>
	public void HideAllWindow()
	{
		var windows = GRoot.inst.GetChildren();
		foreach (FairyGUI.GObject child in windows)
		{
			if (child is PopupWindow)
			{
				var popupWindow = child as PopupWindow;
				popupWindow.ClosePopupTriggerGuide = false;
				popupWindow.CloseAndDispose();
			}
		}
	}

	public PopupWindow GetTopWindow()
	{
		return GRoot.inst.GetTopWindow() as PopupWindow;
	}

	/// <summary>
	/// Exact name match. The result is false when the top window is not a PopupWindow.
	/// </summary>
	public bool CheckTopWindow(string resourceName)
	{
		var topWindow = this.GetTopWindow();
		return topWindow != null && topWindow.ResourceName == resourceName;
	}

	/// <summary>
	/// Returns null when no open window has that name or when it is not of type T.
	/// </summary>
	public T GetPopupWindow<T>(string resourceName) where T : PopupWindow
	{
		return GetWindow(resourceName) as T;
	}

	/// <summary>
	/// Scans from the last child down and skips windows whose Closeing flag is set, so the topmost
	/// open window with the name wins.
	/// </summary>
	private PopupWindow GetWindow(string resourceName)
	{
		var n = GRoot.inst.numChildren;
		for (int i = n - 1; i >= 0; i--)
		{
			FairyGUI.GObject child = GRoot.inst.GetChildAt(i);
			if (child is PopupWindow)
			{
				var popupWindow = child as PopupWindow;
				if (popupWindow.ResourceName.Equals(resourceName) && !popupWindow.Closeing)
				{
					return popupWindow;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Pauses updates without animation and can pass advanced reload data.
	/// </summary>
	public void StopUpdateResource(string windowResourceName, List<System.Object> resourceKeys, List<System.Object> adUpdateDatas)
	{
		UpdateResource(true, false, windowResourceName, resourceKeys, adUpdateDatas);
    }
	/// <summary>
	/// Resumes updates with animation. The advanced reload data is optional.
	/// </summary>
	public void RecoverUpdateResource(string windowResourceName, List<System.Object> resourceKeys, List<System.Object> adUpdateDatas = null)
	{
		UpdateResource(false, true, windowResourceName, resourceKeys, adUpdateDatas);
    }
    /// <summary>
    /// Only the topmost open window with the given name is updated, because of the break. The
    /// reload notification is posted even if no window matched.
    /// </summary>
    public void UpdateResource(bool stop, bool hadAnimation, string windowResourceName, List<System.Object> resourceKeys, List<System.Object> adUpdateDatas)
    {
        var n = GRoot.inst.numChildren;
        for (int i = n - 1; i >= 0; i--)
        {
			FairyGUI.GObject child = GRoot.inst.GetChildAt(i);
			if (child is PopupWindow)
			{
				var popupWindow = child as PopupWindow;
				if(popupWindow.ResourceName == windowResourceName && !popupWindow.Closeing) {
					popupWindow.TopView.StopUpdateResourceNodes(stop, resourceKeys);
					if(adUpdateDatas != null) {
						popupWindow.TopView.AdvancedReloadResourceNodes(adUpdateDatas);
					}
                    break;
				}
			}
        }

        // 刷新wordlmap的資源
        var msg = new Dictionary<string, System.Object>();
        // Listeners get the animation flag and the same key list that was passed to the window.
        msg.Add("hadAnimation", hadAnimation);
        msg.Add("resourceKeys", resourceKeys);
        NotificationCenter.Default.Post("ResourcesDataReloadNotification", null, msg);
    }
}
