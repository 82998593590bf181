/*
 * A debug popup that turns a static table of developer actions into a button list and runs each
 * click's action by reflection, looking up a private method of this class by the name stored in
 * the table. A second list holds one button per stage, and clicking one starts a test battle on
 * that stage. Most actions send requests to the "test" WebSocket module; their handlers merge any
 * "changeObject" into ObjectDataHandler and show a success notice. Other actions toggle bit flags
 * on BattleDataHandler.option, open other popup windows or reload scenes. After OperatorEvent or
 * ObserverEvent joins a Photon room, OnUpdate polls the connection status and starts a battle
 * once, guarded by _enterBattle.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using GamePlay;
using UnityEngine;
using MiviZo;
using QuavoLin.NotificationCenter;
using QuavoLin.DataBase;

public class TestWindow : PopupWindow
{
	/// <summary>
	/// Module name passed as the first argument to every WebSocketRequest built in this class; the
	/// second argument names the operation within it.
	/// </summary>
	public const string WebSocketModuleTest = "test";

	/// <summary>
	/// Order matters: entry i becomes list item i in OnInit, and DispatchTouchEvent maps a clicked
	/// item's index back to the same entry. Each "action" value must match the name of a method on
	/// this class exactly, because it is invoked by name; "title" is only the button caption. An
	/// action may appear twice, as TestAnimationEvent does, and both buttons then run the same
	/// method. The list is static, so every TestWindow instance shares it.
	/// </summary>
	static List<Dictionary<string, object>> _actions = new List<Dictionary<string, object>>{
		new Dictionary<string, object>{
			{"title", "剧情动画"},
			{"action", "TestStoryEvent"}
		},new Dictionary<string, object>{
			{"title", "Facebook分享"},
			{"action", "TestFacebookShare"}
		},new Dictionary<string, object>{
			{"title", "Facebook邀请好友"},
			{"action", "TestFacebookInvite"}
		},new Dictionary<string, object>{
			{"title", "保存当前状态"},
			{"action", "TestSaveData"}
		},new Dictionary<string, object>{
			{"title", "读取状态"},
			{"action", "TestLoadData"}
		},new Dictionary<string, object>{
			{"title", "拷贝用户数据"},
			{"action", "TestCopyData"}
		},new Dictionary<string, object>{
			{"title", "模拟飞船奖励"},
			{"action", "SimulatedShipRaward"}
		},new Dictionary<string, object>{
			{"title", "测试"},
			{"action", "TestAnimationEvent"}
		},new Dictionary<string, object>{
			{"title", "DOTween测试"},
			{"action", "TestDoTween"}
		},new Dictionary<string, object>{
			{"title", "解除facebook绑定"},
			{"action", "TestDelFacebookEvent"}
		},new Dictionary<string, object>{
			{"title", "返回设备信息"},
			{"action", "TestEquipmentInformationEvent"}
		},new Dictionary<string, object>{
			{"title", "能量清0"},
			{"action", "TestSubtractEnergyEvent"}
		},new Dictionary<string, object>{
			{"title", "金币清0"},
			{"action", "TestSubtractGoldEvent"}
		},new Dictionary<string, object>{
			{"title", "触发使用userId登陆"},
			{"action", "TestUseUserIdLoginEvent"}
		},new Dictionary<string, object>{
			{"title", "修改用户信息"},
			{"action", "TestUpdateUserDataEvent"}
		},new Dictionary<string, object>{
			{"title", "重新签到"},
			{"action", "TestDelDailySignUpEvent"}
		},new Dictionary<string, object>{
			{"title", "清空战斗队伍数据"},
			{"action", "SimulateClearUserBattleTeamData"}
		},new Dictionary<string, object>{
			{"title", "恢复能量"},
			{"action", "SimulateRecoverEnergy"}
		},new Dictionary<string, object>{
			{"title", "增加金币,荣誉值等"},
			{"action", "SimulateAddGold"}
		},new Dictionary<string, object>{
			{"title", "增加1000宝石"},
			{"action", "SimulateAddGem"}
		},new Dictionary<string, object>{
			{"title", "增加宠物,修改宠物"},
			{"action", "UpdateMonster"}
		},new Dictionary<string, object>{
			{"title", "修改英雄数据"},
			{"action", "UpdateHero"}
		},new Dictionary<string, object>{
			{"title", "增加所有英雄的碎片100个"},
			{"action", "AddHeroPiece"}
		},new Dictionary<string, object>{
			{"title", "增加复仇,偷袭道具和金币buff"},
			{"action", "AddItemRevenge"}
		},new Dictionary<string, object>{
			{"title", "增加英雄经验道具"},
			{"action", "AddHeroExpSlave"}
		},new Dictionary<string, object>{
			{"title", "关闭好友副本时间"},
			{"action", "ModifiedFriendBoss"}
		},new Dictionary<string, object>{
			{"title", "增加好友BOSS进入次数"},
			{"action", "AddFriendBossEnter"}
		},new Dictionary<string, object>{
			{"title", "增加Dash进入次数"},
			{"action", "AddDashEnter"}
		},new Dictionary<string, object>{
			{"title", "增加所有宝箱"},
			{"action", "AddMonsterEggEvent"}
		},new Dictionary<string, object>{
			{"title", "FaceBook Logout"},
			{"action", "FaceBookLogoutEvent"}
		},new Dictionary<string, object>{
			{"title", "FaceBook AppInvite"},
			{"action", "FaceBookAppInviteEvent"}
		},new Dictionary<string, object>{
			{"title", "动画测试"},
			{"action", "TestAnimationEvent"}
		},new Dictionary<string, object>{
			{"title", "Operator"},
			{"action", "OperatorEvent"}
		},new Dictionary<string, object>{
			{"title", "Observer"},
			{"action", "ObserverEvent"}
		},new Dictionary<string, object>{
			{"title", "荣誉点引导测试"},
			{"action", "TestHonourGuideEvent"}
		},new Dictionary<string, object>{
			{"title", "设置为中文"},
			{"action", "TestSetChineseEvent"}
		},new Dictionary<string, object>{
			{"title", "设置为英文"},
			{"action", "TestSetEnglishEvent"}
		},new Dictionary<string, object>{
			{"title", "战中血量显示"},
			{"action", "battleShowLivesDisplay"}
		},new Dictionary<string, object>{
			{"title", "战中伤害显示"},
			{"action", "battleShowDamageDisplay"}
		},new Dictionary<string, object>{
			{"title", "战中分数显示"},
			{"action", "battleShowScoreDisplay"}
		},new Dictionary<string, object>{
			{"title", "战中波数显示"},
			{"action", "battleShowWaveDisplay"}
		},new Dictionary<string, object>{
			{"title", "战中英雄燃料消耗修改"},
			{"action", "battleHeroFuelRate"}
		},new Dictionary<string, object>{
			{"title", "战中飞船燃料消耗修改"},
			{"action", "battleShipFuelRate"}
		},new Dictionary<string, object>{
			{"title", "战中燃料显示"},
			{"action", "battleShowFuel"}
		},new Dictionary<string, object>{
			{"title", "战中波数测试"},
			{"action", "battleTestWave"}
		},new Dictionary<string, object>{
			{"title", "测试评价弹窗"},
			{"action", "TestRateEvent"}
		},new Dictionary<string, object>{
			{"title", "能量礼包"},
			{"action", "TestEnergyGiftEvent"}
		},new Dictionary<string, object>{
			{"title", "VIP礼包"},
			{"action", "TestVIPGiftEvent"}
		},new Dictionary<string, object>{
			{"title", "新手礼包触发，不触发时间"},
			{"action", "TestTriggerGiftEvent1"}
		},new Dictionary<string, object>{
			{"title", "新手礼包触发，剩下5分钟"},
			{"action", "TestTriggerGiftEvent2"}
		},new Dictionary<string, object>{
			{"title", "新手礼包触发，剩下配置时间"},
			{"action", "TestTriggerGiftEvent3"}
		},new Dictionary<string, object>{
			{"title", "复仇礼包触发，不触发时间"},
			{"action", "TestTriggerRevengeGiftEvent1"}
		},new Dictionary<string, object>{
			{"title", "复仇礼包触发，剩下5分钟"},
			{"action", "TestTriggerRevengeGiftEvent2"}
		},new Dictionary<string, object>{
			{"title", "复仇礼包触发，剩下配置时间"},
			{"action", "TestTriggerRevengeGiftEvent3"}
		},new Dictionary<string, object>{
			{"title", "多次被打，奖励弹窗"},
			{"action", "TestBeingAttackedMoreTimesWindow"}
		},new Dictionary<string, object>{
			{"title", "海盗派对，奖励弹窗"},
			{"action", "TestRaidersRuckRewardWindow"}
		},new Dictionary<string, object>{
			{"title", "离线重登，奖励弹窗"},
			{"action", "TestOfflineRewardWindow"}
		},
	};

	/// <summary>
	/// Registered with the base window in the constructor; Dispose removes its package.
	/// </summary>
	private TestUISource _uiSource;
	/// <summary>
	/// One-shot guard for OnUpdate. It is set to true once the Photon battle entry has started and
	/// is never reset in this class, so that block runs at most once per window instance.
	/// </summary>
	private bool _enterBattle = false;
	/// <summary>
	/// Stage type written into BattleDataHandler by both StageButtonEvent and OnUpdate. Nothing in
	/// this class assigns it again, so every battle started from here uses this value.
	/// </summary>
	private string _playMode = "flightShoot";

	/// <summary>
	/// Registers the UI source before naming the package and component that the window content
	/// comes from.
	/// </summary>
	public TestWindow()
	{
		this._uiSource = new TestUISource();
		this.AddUISource(this._uiSource);
		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestPopupNode";
	}

	/// <summary>
	/// Runs the base teardown first, then unloads the package held by the UI source registered in
	/// the constructor.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		this._uiSource.RemovePackage();
	}

	/// <summary>
	/// Fills both lists once the content pane exists. For each list, setting numItems comes before
	/// GetChildAt(i), because that assignment creates the items the loops then read.
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
		this._topView.ReloadUI();
		// The label shows the running build's version, taken from Application.version.
		GTextField versionTF = this.contentPane.GetChild("verLabel").asTextField;
		versionTF.text = string.Format("Application version {0}", Application.version);

		// 常规的test设置
		GList list = this.contentPane.GetChild("list").asList;
		// With N table entries, this creates items 0 to N-1. The loop gives item i the title of
		// _actions[i], which is the index pairing that DispatchTouchEvent relies on.
		list.numItems = _actions.Count;
		for (int i = 0; i < _actions.Count; i++) {
			Dictionary<string, object> action = _actions[i];
			GButton childBtn = list.GetChildAt(i).asButton;
			childBtn.title = action.stringValue("title");
			childBtn.onClick.Add (DispatchTouchEvent);
		}

		// 关卡测试
		List<StageData> stagesList = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.StageList;
		GList stageList = this.contentPane.GetChild("stageList").asList;
		stageList.numItems = stagesList.Count;
		for (int i = 0; i < stagesList.Count; i++) {
			StageData stageData = stagesList [i];
			GButton childBtn = stageList.GetChildAt(i).asButton;
			childBtn.data = stageData;
			childBtn.title = "StageId:" + stageData.stageId;
			childBtn.onClick.Add (StageButtonEvent);
		}
	}

	/// <summary>
	/// Writes the play mode, the stage id and IsTest into BattleDataHandler, then asks for the
	/// transition to the Game scene. The fields are set first so they are already in place when
	/// that scene loads.
	/// </summary>
	private void StageButtonEvent(EventContext context)
	{
		GButton btn = context.sender as GButton;
		// Blocks a second click on the same button while the transition runs. Nothing here makes
		// the button touchable again.
		btn.touchable = false;
		StageData stageData = btn.data as StageData;
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = this._playMode;
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = stageData.stageId;
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.IsTest = true;
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene (SceneManagerName.Game);
	}

	/// <summary>
	/// Finds the clicked button's position in the action list and invokes the method named at that
	/// index of _actions. For example, the third button has index 2, which gives
	/// "TestFacebookInvite", so that method runs. This depends on the list's item order still
	/// matching the table.
	/// </summary>
	private void DispatchTouchEvent(EventContext context)
	{
		GButton btn = context.sender as GButton;
		GList list = this.contentPane.GetChild("list").asList;
		int index = list.GetChildIndex(btn);
		Dictionary<string, object> action = _actions[index];
		string eventName = action.stringValue ("action");
		this.invokeMethod (eventName);
	}

	/// <summary>
	/// The order matters: it drops the local database, reloads and then clears the user data, and
	/// only then reloads the loading scene, so that scene starts from the cleared state.
	/// </summary>
	private void SimulateClearUserData()
	{
		DatabaseManager.Instance.Drop();
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.ReloadUserData();
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.ClearOutData();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
	}

	/// <summary>
	/// Like the wrappers below it, this only forwards a fixed reward id to TestClaimReward. What
	/// each id grants is not decided anywhere in this class.
	/// </summary>
	private void SimulateRecoverEnergy()
	{
		this.TestClaimReward(100000);
	}

	private void SimulateAddGold()
	{
		this.TestClaimReward(100003);
	}

	private void SimulateAddGem()
	{
		this.TestClaimReward(100007);
	}

	private void AddHeroPiece()
	{
		this.TestClaimReward(100001);
	}

	private void AddItemRevenge()
	{
		this.TestClaimReward(100002);
	}

	private void AddHeroExpSlave()
	{
		this.TestClaimReward(100004);
	}

	private void AddFriendBossEnter()
	{
		this.TestClaimReward(100005);
	}

	private void AddDashEnter()
	{
		this.TestClaimReward(100010);
	}

	/// <summary>
	/// Sends "claimReward" with the id converted to a string, so 100003 becomes "100003". The reply
	/// goes to TestClaimRewardHandler.
	/// </summary>
	private void TestClaimReward(int rewardId)
	{
		WebSocketRequest request = new WebSocketRequest(TestWindow.WebSocketModuleTest, "claimReward", TestClaimRewardHandler);
		request.SetParams("rewardId", Convert.ToString(rewardId));
		request.RequestStart();
	}

	/// <summary>
	/// If the reply data does not convert to a dictionary, this returns without any message.
	/// Otherwise any "changeObject" is merged into the object data. The success notice appears even
	/// when "changeObject" is absent.
	/// </summary>
	private void TestClaimRewardHandler(HTTPRequest request, HTTPMessage response) {
		Dictionary<string, object> result = ObjectConvert.toDictionary(response.Data);
		if (result == null) {
			return;
		}

		Dictionary<string, object> changeObject = result.dictionaryValue ("changeObject");
		if (changeObject != null) {
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}

		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// Follows the same steps as TestClaimRewardHandler: it returns silently on a null result,
	/// merges "changeObject" when present, then shows the success notice.
	/// </summary>
	private void TestPVPAttackHandler(HTTPRequest request, HTTPMessage response) {
		Dictionary<string, object> result = ObjectConvert.toDictionary(response.Data);
		if (result == null) {
			return;
		}

		Dictionary<string, object> changeObject = result.dictionaryValue ("changeObject");
		if (changeObject != null) {
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}

		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// Opens the monster editing popup through the shared popup handler, like the other
	/// window-opening actions here.
	/// </summary>
	private void UpdateMonster()
	{
		TestMonsterPopupWindow window = new TestMonsterPopupWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void UpdateHero()
	{
		TestHeroPopupWindow window = new TestHeroPopupWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	/// <summary>
	/// Resets the battle team data locally through BattlePrepareDataHandler, with no request to the
	/// server. The success notice is shown unconditionally because the call returns nothing to
	/// check.
	/// </summary>
	private void SimulateClearUserBattleTeamData()
	{
		DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.DataBaseInitData();
		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// Only reports the current play mode in an alert; _playMode is left unchanged.
	/// </summary>
	private void SwitchPlayMode()
	{
		AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("success"), "当前模式:" + _playMode, AlertWindowStatus.OkTitle, null, null);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
	}

	private void FaceBookLogoutEvent()
	{
		DataHandler<FacebookManager, Dictionary<string, object>>.Instance.Logout();
	}

	/// <summary>
	/// Sends an app request through FacebookManager with the fixed strings shown, passing null for
	/// the two middle arguments.
	/// </summary>
	private void FaceBookAppInviteEvent()
	{
		DataHandler<FacebookManager, Dictionary<string, object>>.Instance.AppRequest("title", "message", null, null, "invite");
	}

	private void FaceBookGetAppLink()
	{
	}

	/// <summary>
	/// Writes DOTween's state to the Unity log: the total number of playing tweens, then each
	/// playing tween's id and target, then the id and target of each paused tween. DOTween returns
	/// null rather than an empty list when there are no tweens of a kind, which is why both lists
	/// are checked before the loops.
	/// </summary>
	public static void TweenTest()
	{
		Debug.Log("DOTween.start----------");
		Debug.Log("DOTween.TotalPlayingTweens:" + DOTween.TotalPlayingTweens());//动画数
		List<Tween> playingTweens = DOTween.PlayingTweens();
		if (playingTweens != null) {
			foreach (Tween playingTween in playingTweens) {
				Debug.Log("DOTween.PlayingTweens:" + playingTween);
				Debug.Log("DOTween.PlayingTweens.id:" + playingTween.id);
				Debug.Log("DOTween.PlayingTweens.target:" + playingTween.target);
				// Only tweens that are Sequence instances get the extra lines for completion,
				// duration, loop count and completed loops.
				if (playingTween is Sequence) {
					Sequence sequence = (Sequence)playingTween;
					Debug.Log("DOTween.PlayingTweens.s.IsComplete:" + sequence.IsComplete());
					Debug.Log("DOTween.PlayingTweens.s.Duration:" + sequence.Duration());
					Debug.Log("DOTween.PlayingTweens.s.Loops:" + sequence.Loops());
					Debug.Log("DOTween.PlayingTweens.s.CompletedLoops:" + sequence.CompletedLoops());
				}
				Debug.Log("---");
			}
		}

		// The same variable is reused for the paused list, so from here on it no longer holds the
		// playing tweens.
		playingTweens = DOTween.PausedTweens();
		if (playingTweens != null) {
			foreach (Tween playingTween in playingTweens) {
				Debug.Log("DOTween.PausedTweens.id:" + playingTween.id);
				Debug.Log("DOTween.PausedTweens.target:" + playingTween.target);
				Debug.Log("---");
			}
		}
		Debug.Log("DOTween.stop----------");
	}

	/// <summary>
	/// Logs the tween state, then forces a full garbage collection.
	/// </summary>
	private void TestDoTween()
	{
		TweenTest();
		GC.Collect();
	}

	/// <summary>
	/// Sends "delFacebookId" with no parameters. The handler then undoes the local Facebook
	/// binding.
	/// </summary>
	private void TestDelFacebookEvent()
	{
		WebSocketRequest request = new WebSocketRequest(TestWindow.WebSocketModuleTest, "delFacebookId", this.TestDelFacebookIdHandler);
		request.RequestStart();
	}

	/// <summary>
	/// The response is never inspected, so the local cleanup runs whenever any reply arrives. The
	/// handler logs out only if a Facebook session is active, clears the stored Facebook data and
	/// the platform key and id, and sets "facebookId" to an empty string, passing true as the third
	/// argument.
	/// </summary>
	private void TestDelFacebookIdHandler(HTTPRequest request, HTTPMessage response) {
		//注销
		if (FacebookManager.IsLoggedIn) {
			DataHandler<FacebookManager, Dictionary<string, object>>.Instance.Logout();
		}
		//清除脸书数据
		DataHandler<FacebookManager, Dictionary<string, object>>.Instance.ClearFacebookUserData();
		// Both values must become null, because TestUpdateUserDataEvent treats the user as bound
		// only when key and id are both non-null.
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey = null;
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformId = null;
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SetUserData("facebookId", string.Empty, true);
		string successStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(successStr);
	}

	private void TestAnimationEvent()
	{

	}

	private void AddMonsterEggEvent()
	{
		this.TestClaimReward(100006);
	}

	private void SimulatedShipRaward()
	{
		this.TestClaimReward(100009);
	}

	/// <summary>
	/// Sets the login type to Custom before reloading the loading scene, so that scene starts with
	/// the new login type.
	/// </summary>
	private void TestUseUserIdLoginEvent()
	{
		DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.LoginType = UserLoginType.Custom;
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
	}

	/// <summary>
	/// OperatorEvent and ObserverEvent differ only in the operate mode. Both join the same fixed
	/// room name, so an operator and an observer end up together, and OnUpdate then waits for the
	/// connection to succeed.
	/// </summary>
	private void OperatorEvent()
	{
		SingletonData<Director>.Instance.operateMode = OperateMode.Operator;
		SingletonData<PhotonUtils>.Instance.joinOrCreateRoom("room1234567890");
	}

	private void ObserverEvent()
	{
		SingletonData<Director>.Instance.operateMode = OperateMode.Observer;
		SingletonData<PhotonUtils>.Instance.joinOrCreateRoom("room1234567890");
	}

	/// <summary>
	/// Runs every frame and returns early until Photon reports Success, and again for good once
	/// _enterBattle is set. Unlike StageButtonEvent, it does not set IsTest; it shows a
	/// LoadingWindow through GRoot rather than going through ReloadTransitionScene.
	/// </summary>
	protected override void OnUpdate() {
		base.OnUpdate ();
		if (this._enterBattle) {
			return ;
		}

		if (SingletonData<PhotonUtils>.Instance.status != PhotonUtilsStatus.Success) {
			return ;
		}


		List<StageData> stagesList = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.StageList;
		// Always uses the first configured stage, so StageList must contain at least one entry by
		// the time the connection succeeds.
		StageData stageData = stagesList[0];

		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = this._playMode;
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = stageData.stageId;
		LoadingWindow window = new LoadingWindow();
		GRoot.inst.ShowPopup (window);
		// Stops PhotonNetwork from dispatching incoming messages until something sets the flag
		// back to true, which is the usual way to hold network messages while a scene loads.
		PhotonNetwork.isMessageQueueRunning = false;
		this._enterBattle = true;
	}

	/// <summary>
	/// The user counts as bound only if PlatformKey and PlatformId are both non-null. For example,
	/// a set key with a null id gives false. The name window opens in "update" mode with the
	/// current name.
	/// </summary>
	private void TestUpdateUserDataEvent()
	{
		string userName = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserName ();
		bool userIsBinding = false;
		if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey != null &&
			DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformId != null) {
			userIsBinding = true;
		}
		UserSetNameMainWindow window = new UserSetNameMainWindow(userName, "update", userIsBinding);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	/// <summary>
	/// Builds the structure RewardWindow is given here: a list of reward groups, each holding a
	/// "title" and a "rewards" list of key and count dictionaries. This one has a single group
	/// granting 30 of one resource, and the window is passed true as its second argument.
	/// </summary>
	private void TestHonourGuideEvent()
	{
		List<object> rewards = new List<object> () {
			new Dictionary<string, object>(){
				{"key", "resourceFriendBossEnter"},
				{"count", 30}
			}
		};
		Dictionary<string, object> reward = new Dictionary<string, object> ();
		reward.Add ("title", "获得");
		reward.Add ("rewards", rewards);
		RewardWindow window = new RewardWindow (new List<object>(){reward}, true);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}

	/// <summary>
	/// After switching the language and reloading the FairyGUI localization, all six cached
	/// packages are removed and then added again so their text is rebuilt in the new language. The
	/// scene transition comes last, once the packages are in place.
	/// </summary>
	private void TestSetChineseEvent()
	{
		string language = "zh-Hans";
		Common.SetCurrentLanguage(language);
		DataHandler<LocalizableDataHandler, Dictionary<string, object>>.Instance.ReloadFairyLocalizable();
		CacheManager.RemovePackage("Desc_Common");
		CacheManager.RemovePackage("Desc_Icon");
		CacheManager.RemovePackage("Desc_Reward");
		CacheManager.RemovePackage("Desc_UserSetName");
		CacheManager.RemovePackage("Desc_SplitUI");
		CacheManager.RemovePackage("Desc_EmotionUI");

		CacheManager.AddPackage("Desc_Common");
		CacheManager.AddPackage("Desc_Icon");
		CacheManager.AddPackage("Desc_Reward");
		CacheManager.AddPackage("Desc_UserSetName");
		CacheManager.AddPackage("Desc_SplitUI");
		CacheManager.AddPackage("Desc_EmotionUI");

		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
	}

	/// <summary>
	/// Unlike the Chinese switch, this reloads only the localization before the transition; the
	/// cached packages are not removed and re-added.
	/// </summary>
	private void TestSetEnglishEvent()
	{
		string language = "en";
		Common.SetCurrentLanguage(language);
		DataHandler<LocalizableDataHandler, Dictionary<string, object>>.Instance.ReloadFairyLocalizable();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
	}

	/// <summary>
	/// Calls NotificationDataHandler to show its register alert node.
	/// </summary>
	private void TestRateEvent()
	{
		SingletonData<NotificationDataHandler>.Instance.ShowRegisterAlertNode();
	}

	/// <summary>
	/// Asks the server to put gift pack 1 on sale with expireTime 0.
	/// </summary>
	private void TestTriggerGiftEvent1()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", 1);
		request.SetParams("expireTime", 0);
		request.RequestStart();
	}

	/// <summary>
	/// expireTime is the current NTP time plus 60, so a time of 1000 gives 1060.
	/// </summary>
	private void TestTriggerGiftEvent2()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", 1);
		int currentTime = NTPManger.Instance.time;
		request.SetParams("expireTime", currentTime + 60);
		request.RequestStart();
	}





	/// <summary>
	/// Reads pack 1's configuration and sets the expiry to now plus its configured DurationTime.
	/// For example, a time of 1000 and a DurationTime of 3600 give 4600.
	/// </summary>
	private void TestTriggerGiftEvent3()
	{
		GiftPackData giftData = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetGiftPackData (1);
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", giftData.GiftPackId);
		int currentTime = NTPManger.Instance.time;
		request.SetParams("expireTime", currentTime + giftData.DurationTime);
		request.RequestStart();
	}

	/// <summary>
	/// Sends two separate requests, one for pack 2 and one for pack 3. Both go to the same handler,
	/// which reads giftPackId from each request's own parameters, so each reply posts its own pack
	/// id.
	/// </summary>
	private void TestTriggerRevengeGiftEvent1()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", 2);
		request.SetParams("expireTime", 0);
		request.RequestStart();

		WebSocketRequest secondRequest = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		secondRequest.SetParams("giftPackId", 3);
		secondRequest.SetParams("expireTime", 0);
		secondRequest.RequestStart();
	}

	/// <summary>
	/// The time is read again for the second request, so the two expiry values can differ if the
	/// clock moves between the reads.
	/// </summary>
	private void TestTriggerRevengeGiftEvent2()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", 2);
		int currentTime = NTPManger.Instance.time;
		request.SetParams("expireTime", currentTime + 60);
		request.RequestStart();

		WebSocketRequest secondRequest = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		secondRequest.SetParams("giftPackId", 3);
		int secondCurrentTime = NTPManger.Instance.time;
		secondRequest.SetParams("expireTime", secondCurrentTime + 60);
		secondRequest.RequestStart();
	}

	/// <summary>
	/// Each pack gets its own configured DurationTime, so the two expiry values can differ even
	/// when both are read at the same time.
	/// </summary>
	private void TestTriggerRevengeGiftEvent3()
	{
		GiftPackData giftData = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetGiftPackData (2);
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", giftData.GiftPackId);
		int currentTime = NTPManger.Instance.time;
		request.SetParams("expireTime", currentTime + giftData.DurationTime);
		request.RequestStart();

		GiftPackData secondGiftData = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetGiftPackData (3);
		WebSocketRequest secondRequest = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		secondRequest.SetParams("giftPackId", secondGiftData.GiftPackId);
		int secondCurrentTime = NTPManger.Instance.time;
		secondRequest.SetParams("expireTime", secondCurrentTime + secondGiftData.DurationTime);
		secondRequest.RequestStart();
	}

	/// <summary>
	/// Returns silently, with no notification, if the reply does not convert to a dictionary.
	/// Otherwise it merges "changeObject", then takes giftPackId from the request's parameters
	/// rather than from the reply and posts GiftPackDataTakeEffectNotification with it as the
	/// payload. A reply to TestVIPGiftEvent therefore posts 4.
	/// </summary>
	private void TestTriggerGiftHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string, object> result = ObjectConvert.toDictionary(response.Data);
		if (result == null) {
			return;
		}

		Dictionary<string, object> changeObject = result.dictionaryValue ("changeObject");
		if (changeObject != null) {
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}

		int giftPackId = request.Params.intValue ("giftPackId");
		NotificationCenter.Default.Post("GiftPackDataTakeEffectNotification", null, giftPackId);

		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// Sets the energy count to 0 on the server. The reply handler is generic, so setGold and
	/// setFriendBossCloseTime reuse it too.
	/// </summary>
	private void TestSubtractEnergyEvent()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "setEnergyCount", TestSubtractEnergyEventHandler);
		request.SetParams("remain", 0);
		request.RequestStart();
	}

	private void TestSubtractGoldEvent()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "setGold", TestSubtractEnergyEventHandler);
		request.SetParams("goldCount", 0);
		request.RequestStart();
	}

	private void ModifiedFriendBoss()
	{
		// Sends the request with no parameters; any state change arrives through "changeObject" in
		// the shared handler.
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "setFriendBossCloseTime", TestSubtractEnergyEventHandler);
		request.RequestStart();
	}


	/// <summary>
	/// Returns silently on a null result, merges "changeObject" when present, and otherwise only
	/// shows the success notice. Nothing in it is specific to energy.
	/// </summary>
	private void TestSubtractEnergyEventHandler(HTTPRequest request, HTTPMessage response) {
		Dictionary<string, object> result = ObjectConvert.toDictionary(response.Data);
		if (result == null) {
			return;
		}

		Dictionary<string, object> changeObject = result.dictionaryValue ("changeObject");
		if (changeObject != null) {
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}

		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// Every display toggle follows one pattern: if the bit is set, it is cleared with &amp;=
	/// ~flag; otherwise it is set with |=. Other bits are left as they are. For example, with
	/// option 0 the first click sets LivesDisplay and the second clears it.
	/// </summary>
	private void battleShowLivesDisplay()
	{
		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.LivesDisplay) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.LivesDisplay;
			this.battleAlertWindow ("取消显示血量");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.LivesDisplay;
			this.battleAlertWindow ("添加显示血量");
		}
	}

	private void battleShowDamageDisplay()
	{
		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DamageDisplay) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DamageDisplay;
			this.battleAlertWindow ("取消显示伤害");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DamageDisplay;
			this.battleAlertWindow ("添加显示伤害");
		}
	}

	private void battleShowScoreDisplay()
	{

		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.ScoreDisplay) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.ScoreDisplay;
			this.battleAlertWindow ("取消显示积分");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.ScoreDisplay;
			this.battleAlertWindow ("添加显示积分");
		}
	}

	private void battleShowWaveDisplay()
	{
		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.WaveDisplay) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.WaveDisplay;
			this.battleAlertWindow ("取消显示波数");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.WaveDisplay;
			this.battleAlertWindow ("添加显示波数");
		}
	}

	/// <summary>
	/// DebugMode is set only around the construction of BattleWaveObject, so the constructor sees
	/// it, and is cleared afterwards even if it was already on before the call. If the constructor
	/// throws, the bit stays set. The constructed object is not kept.
	/// </summary>
	private void battleTestWave() {
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugMode;
		new BattleWaveObject (new Dictionary<string, object>{ 
			{ "waveId", "1"},
		});
		DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugMode;
	}

	/// <summary>
	/// Each click moves one step through the cycle: none (1x), then Max (0x), then Twice (2x), then
	/// Tenfold (10x), then back to none. Max is checked first, so if several of the bits were ever
	/// set together, Max decides the next step.
	/// </summary>
	private void battleHeroFuelRate()
	{
		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugHeroFuelMax) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugHeroFuelMax;
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugHeroFuelTwice;
			this.battleAlertWindow ("当前英雄燃料消耗速度为2倍");
		} else if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugHeroFuelTwice) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugHeroFuelTwice;
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugHeroFuelTenfold;
			this.battleAlertWindow ("当前英雄燃料消耗速度为10倍");
		} else if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugHeroFuelTenfold) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugHeroFuelTenfold;
			this.battleAlertWindow ("当前英雄燃料消耗速度为1倍");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugHeroFuelMax;
			this.battleAlertWindow ("当前英雄燃料消耗速度为0倍");
		}
	}

	/// <summary>
	/// Uses the same four-step cycle as battleHeroFuelRate, applied to the ship fuel bits.
	/// </summary>
	private void battleShipFuelRate()
	{
		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugShipFuelMax) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugShipFuelMax;
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugShipFuelTwice;
			this.battleAlertWindow ("当前飞船燃料消耗速度为2倍");
		} else if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugShipFuelTwice) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugShipFuelTwice;
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugShipFuelTenfold;
			this.battleAlertWindow ("当前飞船燃料消耗速度为10倍");
		} else if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DebugShipFuelTenfold) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.DebugShipFuelTenfold;
			this.battleAlertWindow ("当前飞船燃料消耗速度为1倍");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.DebugShipFuelMax;
			this.battleAlertWindow ("当前飞船燃料消耗速度为0倍");
		}
	}

	/// <summary>
	/// Toggles the fuel display bit with the same set-or-clear pattern as the other display
	/// toggles.
	/// </summary>
	private void battleShowFuel()
	{

		if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.FuelDisplay) > 0) {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option &= ~BattleOption.FuelDisplay;
			this.battleAlertWindow ("取消显示燃料");
		} else {
			DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option |= BattleOption.FuelDisplay;
			this.battleAlertWindow ("添加显示燃料");
		}
	}

	/// <summary>
	/// Creates an alert with an empty title, only an OK button, 0.75 background alpha and no
	/// Gaussian blur.
	/// </summary>
	private void battleAlertWindow(string text)
	{
		AlertWindow alert = new AlertWindow(string.Empty, text, AlertWindowStatus.OnlyOkBtn, null, null);
		alert.BackgroundAlpha = 0.75f;
		alert.HadGaussianBlur = false;
	}



	private void TestEnergyGiftEvent()
	{
		EnergyPackageMainWindow window = new EnergyPackageMainWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	/// <summary>
	/// Puts gift pack 4 on sale with expireTime 0. The shared gift handler then posts 4 in
	/// GiftPackDataTakeEffectNotification.
	/// </summary>
	private void TestVIPGiftEvent(){
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "sellGiftPack", TestTriggerGiftHandler);
		request.SetParams("giftPackId", 4);
		request.SetParams("expireTime", 0);
		request.RequestStart();
	}

	private void TestEquipmentInformationEvent()
	{
		TestInfoWindow window = new TestInfoWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	/// <summary>
	/// The three reward-window actions differ only in the type string passed to
	/// EspecialRewardWindow. "RaidersRuck" also passes 1 and null.
	/// </summary>
	private void TestBeingAttackedMoreTimesWindow()
	{
		EspecialRewardWindow window = new EspecialRewardWindow("Presented");
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void TestRaidersRuckRewardWindow()
	{
		EspecialRewardWindow window = new EspecialRewardWindow("RaidersRuck", 1, null);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void TestOfflineRewardWindow()
	{
		EspecialRewardWindow window = new EspecialRewardWindow("ReLogin");
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void TestSaveData()
	{
		// The request is sent only from the confirm delegate; cancel is null, so declining does
		// nothing.
		AlertWindow alert = new AlertWindow("是否要保存游戏数据", "是否要保存游戏数据", AlertWindowStatus.Confirm, delegate() {
			WebSocketRequest request = new WebSocketRequest(TestWindow.WebSocketModuleTest, "setSaveGameData", this.TestSaveDataHandler);
			request.RequestStart();
		}, null);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
	}

	/// <summary>
	/// Shows the success notice whenever a reply arrives; the parsed result is not consulted.
	/// </summary>
	private void TestSaveDataHandler(HTTPRequest request, HTTPMessage response) {
		Dictionary<string, object> result = ObjectConvert.toDictionary(response.Data);
		string seccessStr = Common.LocalizedStringForKey("success");
		this.ShowInformation(seccessStr);
	}

	/// <summary>
	/// As with saving, the reset request goes out only after the user confirms.
	/// </summary>
	private void TestLoadData()
	{
		AlertWindow alert = new AlertWindow("是否要加载游戏数据", "是否要加载游戏数据", AlertWindowStatus.Confirm, delegate() {
			WebSocketRequest request = new WebSocketRequest(TestWindow.WebSocketModuleTest, "resetUserGameData", this.TestLoadDataHandler);
			request.RequestStart();
		}, null);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
	}

	/// <summary>
	/// Reloads the loading scene whenever a reply arrives, so the client starts up again after the
	/// reset.
	/// </summary>
	private void TestLoadDataHandler(HTTPRequest request, HTTPMessage response) {
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
	}

	private void TestCopyData() {
		TestCopyDataWindow window = new TestCopyDataWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void TestFacebookInvite() {
		FacebookInviteWindow window = new FacebookInviteWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	private void TestFacebookShare(){
		FacebookShareWindow window = new FacebookShareWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}

	/// <summary>
	/// Sends "remain" 0 with the request. The handler reloads the loading scene whenever a reply
	/// arrives.
	/// </summary>
	private void TestDelDailySignUpEvent()
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleTest, "delDailySignUpStatus", TestDelDailySignUpEventHandler);
		request.SetParams("remain", 0);
		request.RequestStart();
	}


	private void TestDelDailySignUpEventHandler(HTTPRequest request, HTTPMessage response) {
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
	}

	/// <summary>
	/// Looks up the story configuration for "StoryOpenCG". If that returns null, no window is shown
	/// and nothing is reported.
	/// </summary>
	private void TestStoryEvent()
	{
		List<object> config = DataHandler<UpgradeShipStoryDataHandler, Dictionary<string, object>>.Instance.GetStoryConfig ("StoryOpenCG");
		if (config != null) {
			UpgradeShipStoryWindow window = new UpgradeShipStoryWindow (config);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		}

	}
}
