using System.Collections.Generic;
using System.Linq;
using Desc_Base;
using Desc_EduMain;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.DataBase;
using QuavoLin.NotificationCenter;
using UnityEngine;
using Xunit;

/// <summary>
/// Name, avatar and flag and tutorial guide (the guides of guide.json as a new user meets
/// them, once, on the way home: Tutorial), server notices, maintenance and forced update (the server
/// stand-in's fault setting, set for the test's own requests), resume after background.
/// </summary>
public class GuideLifeCycleTests
{
	static readonly List<string> Steps = new List<string>();

	static readonly List<string> Texts = new List<string>();

	static List<string> Avatars;

	static string Refusal;

	static int SentOnRefusal;

	static ReceivedRequest Named;

	/// <summary>
	/// The guide step running now, or null; each step that becomes current is kept in Steps as
	/// "guide.step Class".
	/// </summary>
	static GuideStep Step()
	{
		GuideData guide = GuideDataHandler.Instance.CurrentGuideData;
		GuideStep step = GuideDataHandler.Instance.IsGuiding ? guide?.GuideCurrentStep : null;
		string name = step == null ? null : guide.GuideId + "." + step.StepId + " " + step.GetType().Name;
		if (name != null && name != Steps.LastOrDefault())
			Steps.Add(name);
		return step;
	}

	static bool At(int guideId, int stepId)
	{
		GuideStep step = Step();
		return step != null && GuideDataHandler.Instance.CurrentGuideData.GuideId == guideId && step.StepId == stepId && step.Status == GuideStepStatus.Process;
	}

	/// <summary>
	/// Closes the top pop-up by its close button (or as the code closes it); false when none.
	/// </summary>
	static bool CloseTop()
	{
		PopupWindow top = Game.Top<PopupWindow>();
		if (top == null)
			return false;
		GObject close = top.contentPane.GetChild("closeButton");
		if (close == null || !Game.Tap(close))
			top.CloseBtnEvent();
		Game.Run(0.5f);
		return true;
	}

	/// <summary>
	/// A guide's first step, a dialogue, once the pop-ups before it are closed: its text kept.
	/// </summary>
	static void Dialogue(int guideId)
	{
		for (int i = 0; i < 10 && Step() == null && CloseTop(); i++)
		{
		}
		Texts.Add(DialogueAt(guideId, 1));
	}

	/// <summary>
	/// A pointing step: waits until the hand shows, then taps the button it points at.
	/// </summary>
	static void TapPointed(int guideId, int stepId, GObject button)
	{
		Assert.True(Game.RunUntil(() => At(guideId, stepId)), "no step " + guideId + "." + stepId);
		Assert.True(GlobalController.Instance.GuideLayer.GesturesNode.HadGestures);
		Assert.True(Game.Tap(button));
	}

	/// <summary>
	/// A guide record as saved, complete or not as before the guide ran.
	/// </summary>
	static JObject GuideRecord(int guideId, bool complete)
	{
		return new JObject { ["id"] = guideId, ["triggerCount"] = complete ? 1 : 0, ["completeCount"] = complete ? 1 : 0, ["isUpload"] = true, ["stepId"] = 0, ["complete"] = complete };
	}

	/// <summary>
	/// The dialogue of the step running now has typed out its text.
	/// </summary>
	static bool TextOut()
	{
		return Step() is NPCGuideStep step && step.TextStatus == NPCGuideStepStatus.ShowTextEnd;
	}

	/// <summary>
	/// A dialogue step of the guide: its text typed out, then a tap on the guide layer; the text.
	/// </summary>
	static string DialogueAt(int guideId, int stepId)
	{
		Assert.True(Game.RunUntil(() => At(guideId, stepId) && TextOut()), "no dialogue " + guideId + "." + stepId + ": " + string.Join(",", Enumerable.Range(0, GRoot.inst.numChildren).Select(i => GRoot.inst.GetChildAt(i).GetType().Name)) + " " + string.Join(",", Steps));
		GuideNodeLayer layer = GlobalController.Instance.GuideLayer;
		Assert.True(layer.m_npcDialogBoxNode.visible);
		string text = layer.GetNpcDialogNode().m_npcText.text;
		Assert.True(Game.Tap(layer.m_touchGuideNode));
		return text;
	}

	/// <summary>
	/// The guide saved complete in localGuide and sent complete with guide.update (after the
	/// first updates requests).
	/// </summary>
	static void SavedAndSent(int guideId, int updates)
	{
		string id = guideId.ToString();
		Assert.True(DictionaryConvert.boolValue(ObjectConvert.toDictionary(DatabaseManager.Instance.GetValueByDeserialize<Dictionary<string, object>>("localGuide")[id]), "complete"));
		Assert.True(Game.RunUntil(() => Game.Sent("guide.update").Skip(updates).Any(r => JObject.Parse(r.Params["data"])[id]?["complete"]?.Value<bool>() == true)), "guide " + id + " not sent");
	}

	/// <summary>
	/// The tutorial as a new user goes through it, once, on Game.Home's way home after the start's
	/// pop-ups. The name guide opens its window: a name too long first, then Nova with the second
	/// avatar and flag. Then the explore guide (its dialogue, the battle button, the explore button)
	/// and the ship guide (its dialogue, the ship's upgrade button). What it saw is kept for the
	/// tests.
	/// </summary>
	public static void Tutorial()
	{
		UserSetNameMainWindow window = Game.Top<PopupWindow>() as UserSetNameMainWindow;
		GuideDataHandler guides = GuideDataHandler.Instance;
		Assert.True(window != null, "no name window: guiding " + guides.IsGuiding + " guide " + guides.CurrentGuideData?.GuideId + ", complete " + string.Join(",", new[] { 1, 2, 3 }.Where(guides.GetGuideComplete)));
		Step();
		Desc_UserSetName.UI_UserSetInfoNode node = ((Desc_UserSetName.UI_UserSetNameMain)window.contentPane).m_userNode;
		Avatars = Enumerable.Range(0, node.m_avatarList.numChildren).Select(i => (string)((Dictionary<string, object>)node.m_avatarList.GetChildAt(i).data)["id"]).ToList();

		// Seven Chinese characters count 14 (Common.GetLength): refused.
		int sent = Game.Sent("user.finishOpenCG").Count;
		node.m_inputLabel.text = "宇宙飞船的船长";
		node.m_inputLabel.onFocusOut.Call();
		Assert.True(Game.Tap(node.m_okButton));
		AlertWindow alert = Game.Top<AlertWindow>();
		Refusal = ((UI_AlertNode)alert.contentPane).m_contentLabel.text;
		Assert.True(Game.Tap(alert.ConfirmButton));
		Game.Run(0.5f);
		SentOnRefusal = Game.Sent("user.finishOpenCG").Count - sent;

		node.m_inputLabel.text = "Nova";
		node.m_inputLabel.onFocusOut.Call();
		Assert.True(Game.Tap(node.m_avatarList.GetChildAt(1)));
		Assert.True(Game.Tap(node.m_nationalFlagNode));
		Assert.True(Game.Tap(node.m_nationalFlagList.GetChildAt(1)));
		Assert.True(Game.Tap(node.m_okButton));
		Assert.True(Game.RunUntil(() => Game.Sent("user.finishOpenCG").Count > sent && Game.Top<UserSetNameMainWindow>() == null), "name not saved");
		Named = Game.Sent("user.finishOpenCG").Last();

		// The explore guide: the next explore lands on the first slot of the sequence (a reward).
		Game.Arrange(t =>
		{
			t["area"]["mode"] = new JObject { ["sequenceIndex"] = 1, ["sequenceId"] = 0 };
			t["resource"]["energy"]["count"] = 99;
		}, "resource", "area");
		Dialogue(2);
		TapPointed(2, 2, Game.Home().m_battleButton);
		AreaMapWindow map = null;
		Assert.True(Game.RunUntil(() => (map = Game.Top<AreaMapWindow>()) != null), "no map");
		TapPointed(2, 3, map.GetAreaMapNode().m_exploreButton);
		Assert.True(Game.RunUntil(() => map.IsExploreing && Step() == null), "no explore");
		Assert.True(Game.RunUntil(() => !map.IsExploreing), "explore not done");
		Game.Run(1);
		Assert.True(Game.Tap(map.contentPane.GetChild("closeButton")));

		// The ship guide, now that a part can be upgraded.
		Dialogue(3);
		SpaceShipEduNode ship = (SpaceShipEduNode)Game.Home().m_spaceShipNode;
		TapPointed(3, 2, ship.m_status.selectedPage == "NoProduce" ? ship.m_noProductionButton : ship.m_status.selectedPage == "HasProduce" ? ship.m_upgradeButton : ship.m_attireUpgradeButton);
		Assert.True(Game.RunUntil(() => Game.Top<SpaceShipWindow>() != null && Step() == null), "no ship window");
	}

	[Fact]
	public void TheNameGuideRefusesATooLongNameThenSavesAndSendsTheChosenNameAvatarAndFlag()
	{
		Game.Home();

		Assert.Equal("1.1 UpdateUserNameStep", Steps[0]);
		JArray heads = (JArray)JObject.Parse(((TextAsset)Resources.Load("Config/userHead")).text)["headList"];
		Assert.Equal(heads.Select(h => (string)h["id"]), Avatars);
		Assert.Equal(Common.LocalizedStringForKey("请输入2-20长度的字符"), Refusal);
		Assert.Equal(0, SentOnRefusal);
		Assert.Equal(new[] { "Nova", "2", "2", "{\"finishOpenCG\":true}" }, new[] { "name", "avatar", "nationalFlag", "data" }.Select(k => Named.Params[k]));
		Assert.Equal(new[] { "Nova", "2", "2" }, new[] { UserDataHandler.Instance.GetUserName(), UserDataHandler.Instance.GetAvatar(), UserDataHandler.Instance.GetNationalFlag() });
	}

	[Fact]
	public void TheGuidesOfGuideJsonRunTheirStepsOneAfterAnotherAndSaveTheirProgress()
	{
		Game.Home();

		Assert.Equal(new[] { "1.1 UpdateUserNameStep", "2.1 NPCDialogueStep", "2.2 SelectExploreButtonStep", "2.3 SelectShipExploreButtonStep", "3.1 NPCDialogueStep", "3.2 SelectShipUpgradeButtonStep" }, Steps);
		Assert.Equal(new[] { Common.LocalizedStringForKey("GuideExploreText"), Common.LocalizedStringForKey("GuideUpgradeShipText") }, Texts);
		Assert.False(GlobalController.Instance.HadGuideLayer());

		// Each guide, once ended, is saved complete in localGuide and sent with guide.update.
		Dictionary<string, object> local = DatabaseManager.Instance.GetValueByDeserialize<Dictionary<string, object>>("localGuide");
		List<JObject> sent = Game.Sent("guide.update").Select(r => JObject.Parse(r.Params["data"])).ToList();
		foreach (string id in new[] { "1", "2", "3" })
		{
			Assert.True(GuideDataHandler.Instance.GetGuideComplete(int.Parse(id)));
			Assert.True(DictionaryConvert.boolValue(ObjectConvert.toDictionary(local[id]), "complete"));
			Assert.Single(sent, data => data[id] != null && (bool)data[id]["complete"]);
		}
	}

	/// <summary>
	/// The player leaves the game for that many seconds and comes back. The engine's frames go on
	/// meanwhile; a minute or more moves the game's clock on (NTPManger reads the device clock,
	/// which a test cannot move: its server offset stands in) instead of running frames for it.
	/// </summary>
	static void Background(float seconds)
	{
		EngineHost.Pause(true);
		Game.Run(0.1f);
		if (seconds >= 60)
			NTPManger.Instance.ServerTime = NTPManger.Instance.millisecondTime + seconds;
		else
			Game.Run(seconds);
		EngineHost.Pause(false);
		Game.Run(0.1f);
	}

	/// <summary>
	/// True once the game, after the scenes counted, went through the loading scene and is home.
	/// </summary>
	static bool HomeAgain(int scenes)
	{
		return Game.Scenes.Skip(scenes).Contains(0) && Game.Scenes.Last() == 1 && Game.Find<EduController>() != null;
	}

	/// <summary>
	/// Waits until home again, then closes the pop-ups of the new log-in.
	/// </summary>
	static void LoggedInAgain(int scenes)
	{
		Assert.True(Game.RunUntil(() => HomeAgain(scenes)), "not home again");
		Game.Run(1);
		Game.Close(new List<GObject>());
	}

	[Fact]
	public void BackAfterAMomentTheGameResyncsItsDataWithoutLoggingIn()
	{
		Game.Home();
		int before = Game.Sent().Count, scenes = Game.Scenes.Count;

		Background(2);
		Assert.True(Game.RunUntil(() => Game.Sent().Skip(before).Any(r => r.Command == "fosterage.getFosterageSlot")), "no resync");
		List<ReceivedRequest> sent = Game.Sent().Skip(before).ToList();
		Assert.Equal("heartBeat.access", sent[0].Command);
		Assert.Equal(new[] { "user.syncData", "user.syncData", "spaceShip.revengeList", "mail.checkMailBox", "spaceShip.surpriseFriendList", "spaceShip.surpriseRevengeList", "fosterage.getFostering", "fosterage.getFosterageSlot" }, sent.Select(r => r.Command).Where(c => c != "heartBeat.access"));
		Assert.Equal(new[] { "[[\"resource\"]]", "[[\"spaceShip\",\"spaceShips\",\"1\"]]" }, sent.Where(r => r.Command == "user.syncData").Select(r => r.Params["key"]));
		Assert.Equal(scenes, Game.Scenes.Count);
	}

	[Fact]
	public void BackAfterAMinuteTheGameLogsInAgainWithTheStoredUser()
	{
		Game.Home();
		int before = Game.Sent().Count, scenes = Game.Scenes.Count;

		Background(60);
		LoggedInAgain(scenes);
		Assert.Equal(new[] { 0, 1 }, Game.Scenes.Skip(scenes));
		ReceivedRequest login = Game.Sent().Skip(before).Single(r => r.Command == "user.login");
		Assert.Equal(UserDataHandler.Instance.GetUserId().ToString(), login.Params["userId"]);
	}

	/// <summary>
	/// The server stand-in answers with its fault for this test's requests only.
	/// </summary>
	static AlertWindow AlertOn(string fault, float background, string content = null)
	{
		AlertWindow alert = null;
		Server.Fault = fault;
		try
		{
			Background(background);
			Assert.True(Game.RunUntil(() => (alert = Game.Top<AlertWindow>()) != null && (content == null || ((UI_AlertNode)alert.contentPane).m_contentLabel.text == content)), "no alert");
		}
		finally
		{
			Server.Fault = null;
		}
		return alert;
	}

	[Fact]
	public void AServerThatWantsANewVersionShowsTheUpdateAlertWhoseButtonGoesBackToLoading()
	{
		Game.Home();
		int scenes = Game.Scenes.Count;

		AlertWindow alert = AlertOn("appVersion", 2);
		UI_AlertNode view = (UI_AlertNode)alert.contentPane;
		Assert.Equal(Common.LocalizedStringForKey("新版本到来！"), view.m_titleLabel.text);
		Assert.Equal(Common.LocalizedStringForKey("更新"), alert.ConfirmButton.title);
		Assert.True(Game.Tap(alert.ConfirmButton));
		LoggedInAgain(scenes);
	}

	[Fact]
	public void AServerInMaintenanceShowsItsRestoreTimeAndTheOkGoesBackToLoading()
	{
		Game.Home();
		int scenes = Game.Scenes.Count;

		AlertWindow alert = AlertOn("maintenance", 2);
		UI_AlertNode view = (UI_AlertNode)alert.contentPane;
		Assert.Equal(Common.LocalizedStringForKey("系统维护中"), view.m_titleLabel.text);
		// The stand-in restores an hour after the reply.
		Assert.Contains(view.m_contentLabel.text, new[] { 3600, 3599, 3598 }.Select(t => string.Format(Common.LocalizedStringForKey("很抱歉，系统正在维护中，请在大约{0}后登录"), Common.RemainingTimeDHM(t, 3))));
		Assert.True(Game.Tap(alert.ConfirmButton));
		LoggedInAgain(scenes);
	}

	[Fact]
	public void ALogInOnAnotherDeviceForcesThisOneOfflineAndItsOkLogsInAgain()
	{
		Game.Home();

		AlertWindow alert = AlertOn("reset", 60, Common.LocalizedStringForKey("该账号在其他设备上登录，你已经断开连接，点击确认重新登录"));
		int scenes = Game.Scenes.Count;
		Assert.True(Game.Tap(alert.ConfirmButton));
		LoggedInAgain(scenes);
	}

	[Fact]
	public void ANewNoticeShowsOnceAtHome()
	{
		Game.Home();
		int scenes = Game.Scenes.Count;
		Server.Fault = "notice";
		try
		{
			Background(60);
			NoticeAlertWindow notice = null;
			Assert.True(Game.RunUntil(() => (notice = Game.Top<NoticeAlertWindow>()) != null), "no notice");
			Desc_Common.UI_NoticeAlertMainNode view = ((Desc_Common.UI_NoticeAlertNode)notice.contentPane).m_node;
			Assert.Equal(new[] { "Notice", "A notice from the game-server stand-in." }, new[] { view.m_content.GetChild("title").text, view.m_content.GetChild("desc").text });
			LoggedInAgain(scenes);

			// Viewed: the same notice at the next log-in stays away.
			scenes = Game.Scenes.Count;
			Background(60);
			Assert.True(Game.RunUntil(() => HomeAgain(scenes)), "not home again");
			Game.Run(1);
			Assert.Null(Game.Top<NoticeAlertWindow>());
		}
		finally
		{
			Server.Fault = null;
		}
		LoggedInAgain(scenes);
	}

	[Fact]
	public void AMaintenanceCountdownClosesTheGameIntoTheLoadingScene()
	{
		Game.Home();
		int scenes = Game.Scenes.Count;
		string format = Common.LocalizedStringForKey("很抱歉，系统即将开始维护，游戏将在{0}后关闭");
		GTextField label = null;
		Server.Fault = "closing";
		try
		{
			Background(60);
			Assert.True(Game.RunUntil(() => (label = Enumerable.Range(0, GRoot.inst.numChildren).Select(i => GRoot.inst.GetChildAt(i)).OfType<GTextField>().FirstOrDefault(t => t.text.StartsWith(format.Split('{')[0]))) != null), "no countdown");
		}
		finally
		{
			Server.Fault = null;
		}
		Assert.Contains(label.text, Enumerable.Range(1, 5).Select(t => string.Format(format, Common.RemainingTimeHMS(t))));
		Assert.True(Game.RunUntil(() => label.parent == null), "no close");
		scenes = Game.Scenes.Count;
		LoggedInAgain(scenes);
		Assert.Equal(new[] { 0, 1 }, Game.Scenes.Skip(scenes));
	}

	#region Guides of the honour shop (7, 14)

	static string Badge(HonourShopWindow shop)
	{
		return ((TopHonourButton)shop.TopView.m_honourShopButton).m_isNew.selectedPage;
	}

	[Fact]
	public void OnceTheHonourShopGuideIsCompleteTheBadgeShowsNewGoodsThatTheExclusiveGoodsGuideShows()
	{
		MainTopUI top = (MainTopUI)Game.Home().m_topUI;
		Game.Arrange(t =>
		{
			t["resource"]["honour"]["count"] = 20;
			t["shop"]["shopSlotsCount"] = 2;
		}, "resource", "shop");
		int steps = Steps.Count;
		try
		{
			// The exclusive goods are new. Before the raid guide (6) and the honour shop guide (7)
			// that follows it, the badge stays as packaged; once they are complete the badge shows them.
			Game.ArrangeGuides(g =>
			{
				g["6"] = GuideRecord(6, false);
				g["7"] = GuideRecord(7, false);
			});
			HonourShopWindow shop = Game.Open<HonourShopWindow>(top.m_honourShopButton);
			Assert.Equal(2, ShopDataHandler.Instance.GetHadHonourNewView());
			Assert.Equal("NO", Badge(shop));
			Game.Close(shop);
			Game.ArrangeGuides(g =>
			{
				g["6"] = GuideRecord(6, true);
				g["7"] = GuideRecord(7, true);
				g["14"] = GuideRecord(14, false);
			});
			int updates = Game.Sent("guide.update").Count;
			shop = Game.Open<HonourShopWindow>(top.m_honourShopButton);
			Assert.Equal("YES", Badge(shop));

			// Back home the guide starts: its dialogue, the honour shop button, the shop open on
			// the exclusive goods, and once they are in, its last dialogue.
			Game.Close(shop);
			Assert.Equal(Common.LocalizedStringForKey("GuideHonourShopUniqueText"), DialogueAt(14, 1));
			TapPointed(14, 2, top.m_honourShopButton);
			Assert.True(Game.RunUntil(() => (shop = Game.Top<HonourShopWindow>()) != null), "no honour shop");
			Assert.Equal(HonourShopWindow.ShopSubTabUnique, ((Desc_Shop.HonourShopNode)shop.MainNode.m_shop).TabName);
			Assert.StartsWith(Common.LocalizedStringForKey("GuideHonourShopUniqueTabText").Split('<')[0], DialogueAt(14, 4));
			Assert.True(Game.RunUntil(() => Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 14 not ended");
			Assert.Equal(new[] { "14.1 NPCDialogueStep", "14.2 TouchHonourShopButtonStep", "14.3 WaitTimeHonourShopStep", "14.4 NPCDialogueStep" }, Steps.Skip(steps));

			Assert.True(GuideDataHandler.Instance.GetGuideComplete(14));
			SavedAndSent(14, updates);

			// The exclusive goods seen, the badge goes.
			Assert.Equal(0, ShopDataHandler.Instance.GetHadHonourNewView());
			Assert.Equal("NO", Badge(shop));
			Game.Close(shop);
		}
		finally
		{
			Steps.RemoveRange(steps, Steps.Count - steps);
		}
	}

	#endregion

	#region Guides of heroes, pets, eggs and packs (8..13, 25..34)

	/// <summary>
	/// These guides set back to not complete.
	/// </summary>
	static void Reopen(params int[] guideIds)
	{
		Game.ArrangeGuides(g =>
		{
			foreach (int id in guideIds)
				g[id.ToString()] = GuideRecord(id, false);
		});
	}

	static JObject Pet(int instanceId)
	{
		return JObject.FromObject(new { instanceId, monsterId = 1, level = 1, grade = 1, exp = 0, isNew = false, skills = new JObject { ["201"] = JObject.FromObject(new { skillId = 201, level = 1 }) } });
	}

	/// <summary>
	/// The first pet egg as a new user meets it back home (guide 9): its dialogue, the hand on the
	/// pet button, on the egg's box, on the box window's open area, then, once the pet shows, on its
	/// OK; the first pet upgrade follows in the pet list (guide 10): its dialogue, the hand on the
	/// team pet's upgrade button, on the pet to feed, on the feed button, and a last word. Each is
	/// saved complete and sent with guide.update.
	/// </summary>
	[Fact]
	public void TheFirstEggGuideHatchesAPetAndThePetUpgradeGuideFeedsItToTheTeamPet()
	{
		BattleTeamNode team = (BattleTeamNode)Game.Home().m_battleTeamNode;
		List<GObject> before = Game.Windows();
		// With no egg of kind 1, only one of kind 2, the guide that opens egg 1 does not start.
		Game.Arrange(t =>
		{
			t["monsterEgg"]["1"] = new JObject { ["eggId"] = 1, ["count"] = 0, ["openCount"] = 0 };
			t["monsterEgg"]["2"] = new JObject { ["eggId"] = 2, ["count"] = 1, ["openCount"] = 0 };
		}, "monsterEgg/1", "monsterEgg/2");
		MonsterEggDataHandler.Instance.LoadUserData();
		Reopen(9);
		Game.Close(Game.Open<HeroMonsterComponentWindow>(team.m_heroButton));
		Game.Run(2);
		Assert.Null(Step());
		Game.Arrange(t => t["monsterEgg"]["2"]["count"] = 0, "monsterEgg/2");
		// A new user's pets: two of kind 1 at level 1, and an unopened egg.
		Game.Arrange(t =>
		{
			t["monsterEgg"]["1"] = new JObject { ["eggId"] = 1, ["count"] = 1, ["openCount"] = 0 };
			t["monster"]["monsters"] = new JObject { ["1"] = Pet(1), ["2"] = Pet(2) };
			t["resource"]["gold"]["count"] = 2000;
		}, "monsterEgg/1", "monster", "resource/gold");
		// The egg's open count as a log-in loads it (a resync brings its count only).
		MonsterEggDataHandler.Instance.LoadUserData();
		Reopen(9, 10);
		int steps = Steps.Count, texts = Texts.Count, updates = Game.Sent("guide.update").Count;
		try
		{
			// Back home from the hero list.
			Game.Close(Game.Open<HeroMonsterComponentWindow>(team.m_heroButton));
			Dialogue(9);
			TapPointed(9, 2, team.m_monsterButton);
			HeroMonsterComponentWindow pets = Game.Top<HeroMonsterComponentWindow>();
			TapPointed(9, 3, pets.GetMonsterEggItem(1).BoxNode.m_button);
			TapPointed(9, 4, Game.Top<OpenBoxWindow>().MainNode.m_openButton);
			OpenBoxToMonsterWindow hatched = null;
			Assert.True(Game.RunUntil(() => At(9, 6) && (hatched = Game.Top<OpenBoxToMonsterWindow>()) != null && hatched.MainNode.m_okButton.touchable), "no OK step");
			TapPointed(9, 6, hatched.MainNode.m_okButton);

			Texts.Add(DialogueAt(10, 1));
			int host = (int)GuideDataHandler.Instance.CurrentGuideData.ExtraData["instanceId"], food = (int)GuideDataHandler.Instance.CurrentGuideData.ExtraData["eat_instanceId"];
			TapPointed(10, 2, pets.GetMonsterItem(host).m_normalNode.m_upgradeButton);
			Desc_EduHeroMonster.MonsterExpListNode feed = Game.Top<MonsterUpgradeWindow>().MonsterFeatureNode.MonsterExpListNode;
			TapPointed(10, 3, feed.GetMonsterItem(food).m_icon);
			TapPointed(10, 4, feed.m_upgradeButton);
			Texts.Add(DialogueAt(10, 5));
			Assert.True(Game.RunUntil(() => Step() == null && !GlobalController.Instance.HadGuideLayer()), "pet upgrade guide not ended");

			Assert.Equal(new[] { "9.1 NPCDialogueStep", "9.2 TouchEduMonsterButtonStep", "9.3 TouchMonsterBoxOpenButtonStep", "9.4 TouchMonsterBoxOpenStep", "9.5 WaithOpenMonsterAnimationStep", "9.6 TouchOpenBoxToMonsterMainCloseButtonStep", "9.7 AssignGuideTriggerStep",
				"10.1 NPCDialogueStep", "10.2 TouchMonsterUgradeButtonStep", "10.3 SelectMonsterUpgradeCellStep", "10.4 TouchMonsterExpUpgradeButtonStep", "10.5 NPCDialogueStep" }, Steps.Skip(steps));
			Assert.Equal(new[] { "GuideOpenEggText", "GuideUpgradePetText", "GuideUpgradePetDoneText" }.Select(key => Common.LocalizedStringForKey(key)), Texts.Skip(texts));
			ReceivedRequest fed = Game.Sent("monster.upgradeExp").Last();
			Assert.Equal(host.ToString(), fed.Params["instanceId"]);
			Assert.Equal(new[] { food }, JArray.Parse(fed.Params["monsterList"]).Select(x => (int)x));
			SavedAndSent(9, updates);
			SavedAndSent(10, updates);
		}
		finally
		{
			Game.Close(before);
		}
	}

	/// <summary>
	/// With no pet in the team the pet upgrade guide (10) has no pet to upgrade: the pet list
	/// opens and the guide waits.
	/// </summary>
	[Fact]
	public void WithNoTeamPetThePetListOpensAndThePetUpgradeGuideWaits()
	{
		BattleTeamNode team = (BattleTeamNode)Game.Home().m_battleTeamNode;
		List<GObject> before = Game.Windows();
		Dictionary<string, object> main = (Dictionary<string, object>)BattlePrepareDataHandler.Instance.GetUserData("main");
		object pets = main["monsters"];
		main["monsters"] = new List<object> { 0, 0, 0 };
		Reopen(10);
		try
		{
			Game.Open<HeroMonsterComponentWindow>(team.m_monsterButton);
			Game.Run(1);
			Assert.Null(Step());
		}
		finally
		{
			main["monsters"] = pets;
			Game.ArrangeGuides(g => g["10"] = GuideRecord(10, true));
			Game.Close(before);
		}
	}

	#endregion

	#region The raid guide (6) and the area map's guide timer (10000, 10007)

	/// <summary>
	/// The first raid as a new user meets it (guide 6): an explore lands on a raid, whose attack
	/// window starts the guide; its dialogue, then the hand on Start. Then the map's guide timer,
	/// which asks the area guides 10000 and 10007 to check after 2 s idle on the map, until both
	/// are complete.
	/// </summary>
	[Fact]
	public void TheRaidGuidePointsAtStartAndTheMapsGuideTimerStopsOnceItsGuidesAreComplete()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		object observer = new object();
		int checks = 0;
		NotificationCenter.Default.Register("IntensifyExploreGuideCheckNotification", observer, msg => checks++);
		try
		{
			Game.ArrangeGuides(g => g["6"] = GuideRecord(6, false));
			Game.Register("Found", out _);
			Game.Arrange(t =>
			{
				t["area"]["mode"] = new JObject { ["sequenceIndex"] = 2, ["sequenceId"] = 1 };
				t["resource"]["energy"]["count"] = 99;
			}, "resource", "area");
			AreaMapWindow map = Game.OpenMap();
			int steps = Steps.Count, updates = Game.Sent("guide.update").Count;
			Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
			Assert.True(Game.RunUntil(() => Game.Top<PVPShipAttackWindow>() != null && Step() != null), "no raid guide");
			PVPShipAttackWindow attack = Game.Top<PVPShipAttackWindow>();
			Dialogue(6);
			TapPointed(6, 2, attack.MainNode.m_startButton);
			Assert.True(Game.RunUntil(() => Step() == null && GuideDataHandler.Instance.GetGuideComplete(6)), "raid guide not ended");
			Assert.Equal(new[] { "6.1 NPCDialogueStep", "6.2 SpaceShipAttackSelectBattleButtonStep" }, Steps.Skip(steps));
			Assert.Equal(Common.LocalizedStringForKey("GuideSurpriseText"), Texts.Last());
			SavedAndSent(6, updates);
			Assert.True(Game.RunUntil(() => attack.MainNode.m_finishButton.touchable), "attack not done");
			Game.Close(before);

			// With guide 10007 not complete the idle map asks; once complete, it asks no more.
			Game.ArrangeGuides(g => g["10007"] = GuideRecord(10007, false));
			map = Game.OpenMap();
			Assert.True(Game.RunUntil(() => checks > 0), "no guide check");
			Game.ArrangeGuides(g => g["10007"] = GuideRecord(10007, true));
			Game.Run(0.5f);
			checks = 0;
			Game.Run(3);
			Game.Close(map);
			map = Game.OpenMap();
			Game.Run(3);
			Assert.Equal(0, checks);
		}
		finally
		{
			NotificationCenter.Default.RemoveRegister(observer);
			Game.Close(before);
		}
	}

	#endregion

	#region The info card (30), the first ship reward (10009), hero EXP (11) and part upgrades (10003, 10004)

	/// <summary>
	/// The ship rewards set to these records on the server and the client; the records before.
	/// </summary>
	static JObject ShipRewards(params (int id, bool claimed, bool unlock)[] rewards)
	{
		JObject before = null;
		Game.Arrange(t =>
		{
			before = (JObject)t["spaceShipReward"].DeepClone();
			foreach ((int id, bool claimed, bool unlock) in rewards)
				t["spaceShipReward"][id.ToString()] = new JObject { ["id"] = id, ["claimed"] = claimed, ["unlock"] = unlock };
		}, "spaceShipReward");
		return before;
	}

	/// <summary>
	/// The first info card (guide 30, here the daily reward's final hero): its dialogue, then the
	/// hand on the card's Close, where it stays until Close is tapped, which ends the guide.
	/// </summary>
	[Fact]
	public void TheInfoCardGuideKeepsItsHandOnCloseUntilTheCardIsClosed()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int steps = Steps.Count, updates = Game.Sent("guide.update").Count;
		Reopen(30);
		try
		{
			SideMainWindow side = Game.Open<SideMainWindow>(home.m_sideButton);
			GList buttons = ((SideMainNode)side.contentPane).m_buttonList;
			DailyRewardWindow rewards = Game.Open<DailyRewardWindow>(Enumerable.Range(0, buttons.numChildren).Select(i => buttons.GetChildAt(i)).First(b => ((UI_SideFunctionButton)b).m_type.selectedPage == "daily"));
			// Once the side list and the rewards have shown (a show after the card's ends the guide).
			Game.Run(1);
			InfoViewMainWindow card = Game.Open<InfoViewMainWindow>(((DailyReward.UI_DailyRewardNode)rewards.contentPane).m_finalReward);
			Assert.Equal(Common.LocalizedStringForKey("GuideInfoCardText"), DialogueAt(30, 1));
			Assert.True(Game.RunUntil(() => At(30, 2)), "no step 30.2: " + string.Join(",", Steps.Skip(steps)));
			// A second later the hand is still on Close.
			Game.Run(1);
			TapPointed(30, 2, card.MainNode.m_closeButton);
			Assert.True(Game.RunUntil(() => card.parent == null && Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 30 not ended");
			SavedAndSent(30, updates);
		}
		finally
		{
			Game.Close(before);
			Steps.RemoveRange(steps, Steps.Count - steps);
		}
	}

	/// <summary>
	/// The first ship reward guide (10009) once the ship guide (3) is complete: the player comes into
	/// the ship with a reward left to claim. Its dialogue opens the reward list, the hand takes the
	/// reward, then shows the locked reward that the next upgrade opens, then the list's back button.
	/// </summary>
	[Fact]
	public void TheFirstShipRewardGuideStartsInTheShipWithARewardToClaimAndTakesIt()
	{
		SpaceShipEduNode panel = (SpaceShipEduNode)Game.Home().m_spaceShipNode;
		List<GObject> before = Game.Windows();
		int steps = Steps.Count;
		// Reward 1 taken (by the reward guide 10008 right after the ship guide), 2 left, 3 locked.
		JObject rewards = ShipRewards((1, true, true), (2, false, true), (3, false, false));
		Reopen(10009);
		try
		{
			Game.Open<SpaceShipWindow>(panel.m_upgradeButton);
			Assert.Equal(Common.LocalizedStringForKey("GuideShipRewardText"), DialogueAt(10009, 1));
			SpaceShipRewardPopupWindow popup = null;
			Assert.True(Game.RunUntil(() => At(10009, 4) && TextOut() && (popup = Game.Top<SpaceShipRewardPopupWindow>()) != null), "no step 10009.4");
			TapPointed(10009, 4, popup.GetSpaceShipRewardCellNode(2).m_rewardNode);
			Assert.True(Game.RunUntil(() => At(10009, 5)), "no step 10009.5");
			TapPointed(10009, 5, Game.Top<RewardWindow>().MainNode.m_node.m_okButton);
			Assert.Equal(Common.LocalizedStringForKey("GuideShipRewardNextText"), DialogueAt(10009, 8));
			// The hand on the locked reward; a tap anywhere moves it to the back button.
			Assert.True(Game.RunUntil(() => At(10009, 10)), "no step 10009.10");
			Assert.True(Game.Tap(GlobalController.Instance.GuideLayer.m_touchGuideNode));
			TapPointed(10009, 11, popup.MainNode.m_rewardNode.m_backButoun);
			Assert.True(Game.RunUntil(() => popup.parent == null && Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 10009 not ended");
			Assert.Equal("2", Game.Sent("spaceShip.claimSpaceShipReward").Last().Params["spaceShipRewardId"]);
			Assert.True(SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardData(2).claimed);
		}
		finally
		{
			Game.Close(before);
			Steps.RemoveRange(steps, Steps.Count - steps);
			Game.Arrange(t => t["spaceShipReward"] = rewards, "spaceShipReward");
			Game.ArrangeGuides(g => g["10009"] = GuideRecord(10009, true));
		}
	}

	/// <summary>
	/// The hero EXP guide (11): a tap on the text of 11.4 once it is out leaves the hand on the
	/// potion; the potion, the upgrade and the last word end the guide.
	/// </summary>
	[Fact]
	public void TheHeroExpGuideWaitsForAPotionNotATapOnItsText()
	{
		BattleTeamNode team = (BattleTeamNode)Game.Home().m_battleTeamNode;
		List<GObject> before = Game.Windows();
		int steps = Steps.Count, updates = Game.Sent("guide.update").Count;
		string host = DictionaryConvert.listValue<EduHeroData>(BattlePrepareDataHandler.Instance.GetTeamDataNotFriend("main"), BattlePrepareDataHandler.HerosKey, null)[0].heroId.ToString();
		Game.Arrange(t =>
		{
			t["hero"]["heros"][host]["level"] = 1;
			t["hero"]["heros"][host]["exp"] = 0;
			t["item"]["items"]["7"]["count"] = 1;
			t["resource"]["gold"]["count"] = 1000;
		}, "hero/heros/" + host, "item/items/7", "resource/gold");
		Reopen(11);
		try
		{
			Game.Close(Game.Open<HeroMonsterComponentWindow>(team.m_heroButton));
			Assert.Equal(Common.LocalizedStringForKey("GuideHeroExpText"), DialogueAt(11, 1));
			TapPointed(11, 2, team.m_heroButton);
			HeroMonsterComponentWindow heroes = null;
			Assert.True(Game.RunUntil(() => At(11, 3) && (heroes = Game.Top<HeroMonsterComponentWindow>()) != null), "no step 11.3");
			TapPointed(11, 3, heroes.GetHeroItem(int.Parse(host)).m_normalNode.m_upgradeButton);
			Assert.Equal(Common.LocalizedStringForKey("GuideSelectHeroExpText"), DialogueAt(11, 4));
			Game.Run(1);
			Desc_EduHeroMonster.HeroExpListNode potions = Game.Top<HeroUpgradeWindow>().HeroFeatureNode.HeroExpListNode;
			TapPointed(11, 4, potions.m_itemListNode.GetChildAt(0));
			TapPointed(11, 7, potions.m_upgradeButton);
			Assert.Equal(Common.LocalizedStringForKey("GuideHeroExpDoneText"), DialogueAt(11, 9));
			Assert.True(Game.RunUntil(() => Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 11 not ended");
			Assert.Equal(2, HeroDataHandler.Instance.GetHeroData(int.Parse(host)).level);
			SavedAndSent(11, updates);
		}
		finally
		{
			Game.Close(before);
			Steps.RemoveRange(steps, Steps.Count - steps);
		}
	}

	/// <summary>
	/// The part upgrade guides: 10003 points at a part, then 10004 after each upgrade, a second
	/// later, as long as a part can be upgraded. The player leaves the ship at once after an upgrade
	/// and 10003 starts again at home: the check of 10004 a second later starts nothing over it.
	/// </summary>
	[Fact]
	public void ThePartUpgradeGuideStartsNoGuideOverAnotherGuide()
	{
		UI_EduMainNode home = Game.Home();
		SpaceShipEduNode panel = (SpaceShipEduNode)home.m_spaceShipNode;
		List<GObject> before = Game.Windows();
		int steps = Steps.Count;
		// No reward to pop up; the parts at level 0 with gold for them.
		JObject rewards = ShipRewards((1, true, true), (2, true, true), (3, true, true));
		Game.Arrange(t =>
		{
			foreach (JProperty part in ((JObject)t["spaceShip"]["spaceShips"]["1"]["parts"]).Properties())
				part.Value["level"] = 0;
			t["resource"]["gold"]["count"] = 10000;
		}, "spaceShip/spaceShips/1", "resource");
		Reopen(10003, 10004);
		try
		{
			Game.Close(Game.Open<HeroMonsterComponentWindow>(((BattleTeamNode)home.m_battleTeamNode).m_heroButton));
			DialogueAt(10003, 2);
			TapPointed(10003, 3, panel.m_upgradeButton);
			SpaceShipWindow ship = null;
			Assert.True(Game.RunUntil(() => At(10003, 5) && (ship = Game.Top<SpaceShipWindow>()) != null), "no step 10003.5");
			TapPointed(10003, 5, ship.SpaceShipPartListNode.GetUpgradePartItem((int)GuideDataHandler.Instance.CurrentGuideData.ExtraData["partId"]).m_costBtn);
			Assert.True(Game.RunUntil(() => At(10004, 1)), "no step 10004.1");
			TapPointed(10004, 1, ship.SpaceShipPartListNode.GetUpgradePartItem((int)GuideDataHandler.Instance.CurrentGuideData.ExtraData["partId"]).m_costBtn);
			Assert.True(Game.RunUntil(() => Step() == null), "guide 10004 not ended");
			Game.Close(ship);
			Assert.True(Game.RunUntil(() => At(10003, 2)), "no 10003 again");
			Game.Run(1.5f);
			Assert.True(At(10003, 2), "10003 cut off: " + string.Join(",", Steps.Skip(steps)));

			// Without gold for a part the guide ends in the ship.
			Game.Arrange(t => t["resource"]["gold"]["count"] = 0, "resource");
			DialogueAt(10003, 2);
			TapPointed(10003, 3, panel.m_upgradeButton);
			Assert.True(Game.RunUntil(() => Step() == null && !GlobalController.Instance.HadGuideLayer() && Game.Top<SpaceShipWindow>() != null), "guide 10003 not ended");
		}
		finally
		{
			Game.Close(before);
			Steps.RemoveRange(steps, Steps.Count - steps);
			Game.Arrange(t =>
			{
				t["spaceShipReward"] = rewards;
				t["resource"]["gold"]["count"] = 10000;
			}, "spaceShipReward", "resource");
			Game.ArrangeGuides(g =>
			{
				g["10003"] = GuideRecord(10003, true);
				g["10004"] = GuideRecord(10004, true);
			});
		}
	}

	#endregion

	#region The flight shoot guides (18, 10000) and the fix part guide (10012)

	/// <summary>
	/// The flight shoot guide (18) waits for the map's flight shoot, which shows with the second
	/// area's ship: on the first area's map no guide starts; on the second's the guide points at
	/// flight shoot, its open button, the team's pet and Go, and is saved complete.
	/// </summary>
	[Fact]
	public void TheFlightShootGuideWaitsForTheSecondAreaWhereTheMapShowsFlightShoot()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = AreaDataHandler.Instance.AreaId, steps = Steps.Count;
		try
		{
			Game.ArrangeGuides(g => g["18"] = GuideRecord(18, false));
			AreaMapWindow map = Game.OpenMap();
			Game.Run(2);
			Assert.False(map.GetAreaMapNode().m_friendBoss.visible);
			Assert.True(Step() == null, "on the first area's map: " + string.Join(",", Steps.Skip(steps)));
			Game.Close(map);
			Assert.False(GuideDataHandler.Instance.GetGuideComplete(18));

			int updates = Game.Sent("guide.update").Count;
			Game.Arrange(t =>
			{
				t["area"]["areaId"] = 2;
				t["resource"]["energy"]["count"] = 99;
			}, "area", "resource");
			map = Game.OpenMap();
			Desc_AreaMap.AreaMapNode node = map.GetAreaMapNode();
			Assert.True(node.m_friendBoss.visible);
			string[] texts = { DialogueAt(18, 1), null };
			TapPointed(18, 2, node.m_friendBoss.m_top);
			FlightShootWindow shoot = null;
			Assert.True(Game.RunUntil(() => (shoot = Game.Top<FlightShootWindow>()) != null), "no flight shoot window");
			TapPointed(18, 3, shoot.MainNode.m_myChallengeNode.m_openBtn);
			FlightShootStartWindow start = null;
			Assert.True(Game.RunUntil(() => (start = Game.Top<FlightShootStartWindow>()) != null), "no start window");
			FlightShootUI.UI_SquadMainNode squad = ((FlightShootUI.UI_FlightShootPrepareMainNode)start.contentPane).m_squadNode;
			TapPointed(18, 4, squad.m_team1Node.m_monsterNodeInfo);
			HeroMonsterComponentWindow pets = null;
			Assert.True(Game.RunUntil(() => At(18, 5) && (pets = Game.Top<HeroMonsterComponentWindow>()) != null), "no pet list");
			pets.CloseBtnEvent();
			texts[1] = DialogueAt(18, 6);
			TapPointed(18, 7, squad.m_goBtn);
			Assert.True(Game.RunUntil(() => Step() == null && GuideDataHandler.Instance.GetGuideComplete(18)), "guide 18 not ended");
			Assert.Equal(new[] { "18.1 AreaMapSelectFunctionButtonStep", "18.2 SelectFlightShootButtonStep", "18.3 StartFlightShootStep", "18.4 TouchFlightShootPrepareMonsterStep", "18.5 WaithLoadWindowStep", "18.6 WaitBattlePrepareStep", "18.7 EnterFlightShootBattleStep" }, Steps.Skip(steps));
			Assert.Equal(new[] { "GuideFlightShootText", "GuideFlightShootGoText" }.Select(key => Common.LocalizedStringForKey(key)), texts);
			SavedAndSent(18, updates);
			Assert.True(Game.RunUntil(() => BattleTests.Battle()?.getBattleBegin() == true), "no battle");
			before = BattleTests.EndFlightShoot();
		}
		finally
		{
			Steps.RemoveRange(steps, Steps.Count - steps);
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	/// <summary>
	/// The idle map's explore guide (10000) with energy for a flight shoot: on the first area's map,
	/// where flight shoot does not show, it does not start; on the second's the hand is on flight
	/// shoot, whose tap opens it and ends the guide.
	/// </summary>
	[Fact]
	public void TheMapsExploreGuidePointsAtFlightShootOnlyWhereTheMapShowsIt()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = AreaDataHandler.Instance.AreaId, steps = Steps.Count;
		Reopen(10000);
		try
		{
			Game.Arrange(t => t["resource"]["energy"]["count"] = 99, "resource");
			AreaMapWindow map = Game.OpenMap();
			Game.Run(3);
			Assert.False(map.GetAreaMapNode().m_friendBoss.visible);
			Assert.True(Step() == null, "on the first area's map: " + string.Join(",", Steps.Skip(steps)));
			Game.Close(map);

			Game.Arrange(t => t["area"]["areaId"] = 2, "area");
			map = Game.OpenMap();
			TapPointed(10000, 1, map.GetAreaMapNode().m_friendBoss.m_top);
			Assert.True(Game.RunUntil(() => Game.Top<FlightShootWindow>() != null && Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 10000 not ended");
		}
		finally
		{
			Steps.RemoveRange(steps, Steps.Count - steps);
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
			Game.ArrangeGuides(g => g["10000"] = GuideRecord(10000, true));
		}
	}

	/// <summary>
	/// Back home from the map (the returns home that check the home guides).
	/// </summary>
	static void BackHome()
	{
		Game.Close(Game.OpenMap());
		Game.Run(2);
	}

	/// <summary>
	/// The fix part guide (10012) comes only for a broken part: back home with parts to upgrade
	/// and none broken no guide starts, nor for a broken part with no gold for its repair; with gold
	/// it says so, points at the ship and at the part's repair, and once repaired it does not come again.
	/// </summary>
	[Fact]
	public void TheFixPartGuideComesHomeOnlyForABrokenPartAndPointsAtItsRepair()
	{
		SpaceShipEduNode panel = (SpaceShipEduNode)Game.Home().m_spaceShipNode;
		List<GObject> before = Game.Windows();
		string ship = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().SpaceShipId.ToString();
		int steps = Steps.Count;
		try
		{
			Game.ArrangeGuides(g => g["10012"] = GuideRecord(10012, false));
			Game.Arrange(t => t["resource"]["gold"]["count"] = 10000, "resource");
			for (int i = 0; i < 2; i++)
			{
				BackHome();
				Assert.True(Step() == null, "nothing broken: " + string.Join(",", Steps.Skip(steps)));
			}

			// Broken, with no gold for its repair but a repair kit: no guide points at the gold repair.
			Game.Arrange(t =>
			{
				JToken part = t["spaceShip"]["spaceShips"][ship]["parts"]["3"];
				part["level"] = System.Math.Max(1, (int)part["level"]);
				part["status"] = 1;
				t["resource"]["gold"]["count"] = 0;
				t["item"]["items"]["17"]["count"] = 1;
			}, "spaceShip/spaceShips/" + ship, "resource", "item/items/17");
			BackHome();
			Assert.True(Step() == null, "no gold: " + string.Join(",", Steps.Skip(steps)));
			Game.Arrange(t => t["resource"]["gold"]["count"] = 10000, "resource");
			BackHome();
			Assert.Equal(Common.LocalizedStringForKey("GuideFixShipPartText"), DialogueAt(10012, 1));
			TapPointed(10012, 2, panel.m_status.selectedPage == "NoProduce" ? panel.m_noProductionButton : panel.m_status.selectedPage == "HasProduce" ? panel.m_upgradeButton : panel.m_attireUpgradeButton);
			SpaceShipWindow window = null;
			Assert.True(Game.RunUntil(() => (window = Game.Top<SpaceShipWindow>()) != null), "no ship window");
			TapPointed(10012, 3, window.SpaceShipPartListNode.GetUpgradePartItem(3).m_costBtn);
			Assert.True(Game.RunUntil(() => Step() == null && !GlobalController.Instance.HadGuideLayer()), "guide 10012 not ended");
			Assert.Equal(new[] { "10012.1 NPCDialogueStep", "10012.2 SelectShipUpgradeButtonStep", "10012.3 SelectFixShipPartButtonStep" }, Steps.Skip(steps));
			Assert.Equal(Desc_SpaceShip.SpaceShipPartDataStatus.Normal, SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().GetPartData(3).Status);

			// Repaired, the next return home brings no guide.
			Game.Close(window);
			BackHome();
			Assert.True(Step() == null, "repaired: " + string.Join(",", Steps.Skip(steps + 3)));
		}
		finally
		{
			Steps.RemoveRange(steps, Steps.Count - steps);
			Game.Close(before);
			Game.ArrangeGuides(g => g["10012"] = GuideRecord(10012, true));
		}
	}

	#endregion
}
