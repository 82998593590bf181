using System;
using System.Collections.Generic;
using System.Linq;
using Desc_AreaMap;
using Desc_BattleRevenge;
using Desc_EduMain;
using Desc_SpaceShipBattle;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Area map and explore, PVP ship attack, battle records and revenge, offline and
/// raided rewards. Raiders are other players registered over HTTP, who raid through the same
/// protocol.
/// </summary>
public class AreaMapTests
{
	/// <summary>
	/// Another player whose ship has part 1 at level 2 and no shield: a raid breaks that part.
	/// </summary>
	static int Raider(out string name)
	{
		int userId = Game.Register("Raider", out name);
		Server.Arrange(userId, t =>
		{
			t["item"]["items"]["1"]["count"] = 0;
			t["spaceShip"]["spaceShips"]["1"]["parts"]["1"]["level"] = 2;
		});
		return userId;
	}

	/// <summary>
	/// Energy above the limit (nothing regenerates meanwhile), and the explore's next landing: a
	/// slot of the area's explore sequence (areaSequence.json).
	/// </summary>
	static void NextExplore(int sequenceIndex, int sequenceId)
	{
		Game.Arrange(t =>
		{
			t["area"]["mode"] = new JObject { ["sequenceIndex"] = sequenceIndex, ["sequenceId"] = sequenceId };
			t["resource"]["energy"]["count"] = 99;
		}, "resource", "area");
	}

	/// <summary>
	/// The pop-up T, once the pop-ups the code brings up before it are closed, as a player closes
	/// them; <paramref name="under"/> and the windows under it stay.
	/// </summary>
	static T Comes<T>(GObject under) where T : PopupWindow
	{
		for (int i = 0; i < 6 && !(Game.Top<PopupWindow>() is T); i++)
		{
			Game.Run(0.5f);
			PopupWindow top = Game.Top<PopupWindow>();
			if (top != null && !(top is T) && top != under)
				top.CloseBtnEvent();
		}
		return Game.Top<PopupWindow>() as T;
	}

	static string ShipPart(int partId)
	{
		return Common.LocalizedStringForKey(SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().GetPartData(partId).Name);
	}

	[Fact]
	public void ExploreSpendsEnergyAndTheRouletteLandsOnTheSlotsReward()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		try
		{
			NextExplore(1, 0);
			int energy = Game.Count("energy"), gold = Game.Count("gold"), sent = Game.Sent("Area.selectMode").Count;
			AreaMapWindow map = Game.OpenMap();

			Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
			Assert.True(Game.RunUntil(() => map.IsExploreing));
			Assert.True(Game.RunUntil(() => !map.IsExploreing), "explore not done");

			// Slot 1 of the sequence's first step is reward 101, 100 gold; the explore costs the
			// area's energy cost.
			Assert.Equal(sent + 1, Game.Sent("Area.selectMode").Count);
			Assert.Equal(energy - 1, Game.Count("energy"));
			Assert.Equal(gold + 100, Game.Count("gold"));
			Assert.Equal("100", map.GetChildren().OfType<AreaMapMaskNode>().Single().m_moveTitle.text);
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void WithNoEnergyExploreSendsNothingAndOpensAnEnergyPopUp()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		JToken energy = null;
		Game.Arrange(t =>
		{
			energy = t["resource"]["energy"].DeepClone();
			t["resource"]["energy"] = new JObject { ["count"] = 0, ["fullTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400 };
		}, "resource");
		try
		{
			int sent = Game.Sent("Area.selectMode").Count;
			AreaMapWindow map = Game.OpenMap();

			Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
			Game.Run(1);
			Assert.Equal(sent, Game.Sent("Area.selectMode").Count);
			Assert.False(map.IsExploreing);
			// Which one comes is the map's pop-up order: the notification prompt once, the free
			// energy (Facebook gift) window, past the first area an energy or gift pack.
			PopupWindow popup = Game.Top<PopupWindow>();
			Assert.True(popup is FacebookGiftPopupWindow || popup is RegisterNotificationMainWindow || popup is GiftPackMainWindow || popup is CheckGiftPackWindow || popup is EnergyPackageMainWindow, popup?.GetType().Name);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["resource"]["energy"] = energy, "resource");
		}
	}

	[Fact]
	public void AnExploreLandingOnARaidOpensTheAttackWhoseTargetSwitchesToARaiderAndStartRaidsHim()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		try
		{
			// A raider raids me (my shield stops him), so he stands in my revenge list; then
			// another player logs in, the one the explore finds.
			int raider = Raider(out string name);
			Game.Arrange(t => t["item"]["items"]["1"]["count"] = 1, "item");
			Game.Call(raider, "spaceShip.surpriseAttack", ("opponentId", Game.Me), ("revengeListId", 0), ("surpriseRevenge", 0));
			Game.Register("Found", out string other);
			NextExplore(2, 1);
			AreaMapWindow map = Game.OpenMap();

			Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
			Assert.True(Game.RunUntil(() => Game.Top<PVPShipAttackWindow>() != null), "no attack");
			PVPShipAttackWindow attack = Game.Top<PVPShipAttackWindow>();
			SpaceShipStartButton start = (SpaceShipStartButton)attack.MainNode.m_startButton;
			Assert.Contains(other, start.m_nameText.text);

			// The revenge list is asked for again once the one kept is 30 s old.
			Assert.True(Game.RunUntil(() => NTPManger.Instance.time >= SpaceShipDataHandler.Instance.GetRevengeListTime, 40));
			FriendsAndRevengeWindow targets = Game.Open<FriendsAndRevengeWindow>(attack.MainNode.m_revengeButton);
			GList list = ((UI_FriendsAndRevengeMainNode)targets.contentPane).m_node.m_listNode;
			ShipAttackItemNode row = null;
			Assert.True(Game.RunUntil(() => (row = list.GetChildren().OfType<ShipAttackItemNode>().FirstOrDefault(r => r.m_userNameLabel.text == name)) != null), "raider not listed");
			Assert.True(Game.Tap(row.m_attackButton));
			Assert.True(Game.RunUntil(() => targets.parent == null && start.m_nameText.text.Contains(name)));

			int gold = Game.Count("gold");
			Assert.True(Game.Tap(start));
			Assert.True(Game.RunUntil(() => attack.MainNode.m_finishButton.touchable), "attack not done");
			ReceivedRequest raid = Game.Sent("spaceShip.surpriseAttack").Last();
			Assert.Equal(raider.ToString(), raid.Params["opponentId"]);
			Assert.Equal("1", raid.Params["surpriseRevenge"]);
			Assert.Equal(string.Format(Common.LocalizedStringForKey("您摧毁了对方的{0}级{1}"), 2, ShipPart(1)), start.m_destroyNode.m_destroyText.text);

			// The raid's reward: reward 201 of the area's surprise rewards, 1000 gold.
			Game.Open<RewardWindow>(attack.MainNode.m_finishButton);
			Assert.Equal(gold + 1000, Game.Count("gold"));
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void TheHomeRecordStripOpensTheRecordsWhereARevengeNeedsTheRevengeItemAndRaidsTheRaiderBack()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		try
		{
			int raider = Raider(out string name);
			Game.Arrange(t => { t["item"]["items"]["1"]["count"] = 1; t["item"]["items"]["2"]["count"] = 0; }, "item");
			UI_EduMainNode home = Game.Home();
			BattleRevengeWindow records = Game.Open<BattleRevengeWindow>(home.m_messageNode.m_messageButton);

			// A raid while the records are open shows at once, on the strip and in the list.
			Game.Call(raider, "spaceShip.surpriseAttack", ("opponentId", Game.Me), ("revengeListId", 0), ("surpriseRevenge", 0));
			RevengeCellItem cell = null;
			Assert.True(Game.RunUntil(() => (cell = records.GetRevengeList().GetChildren().OfType<RevengeCellItem>().FirstOrDefault(c => c.m_nameLabel1.text == name)) != null), "no record");
			Assert.Equal(Common.LocalizedStringForKey("你的护盾挡住了攻击！"), cell.m_descLabel1.text);
			Assert.Contains(name, home.m_messageNode.m_n2.text);
			Assert.Null(UserDataHandler.Instance.AttackedReward);

			// Without a revenge item the revenge is refused on the spot.
			int sent = Game.Sent("spaceShip.surpriseAttack").Count;
			AlertWindow alert = Game.Open<AlertWindow>(cell.m_revengeButton);
			Assert.Equal(sent, Game.Sent("spaceShip.surpriseAttack").Count);
			alert.CloseBtnEvent();

			Game.Arrange(t => t["item"]["items"]["2"]["count"] = 1, "item");
			int gold = Game.Count("gold");
			PVPShipAttackWindow revenge = Game.Open<PVPShipAttackWindow>(cell.m_revengeButton);
			ReceivedRequest request = Game.Sent("spaceShip.surpriseAttack").Last();
			Assert.Equal(raider.ToString(), request.Params["opponentId"]);
			Assert.NotEqual("0", request.Params["revengeListId"]);
			Assert.True(revenge.IsRevenge);
			Assert.Equal(0, ItemDataHandler.Instance.GetItemData(ItemId.Revenge).Count);
			Assert.Equal(string.Format(Common.LocalizedStringForKey("您摧毁了对方的{0}级{1}"), 2, ShipPart(1)), ((SpaceShipStartButton)revenge.MainNode.m_startButton).m_destroyNode.m_destroyText.text);
			Assert.True(Game.RunUntil(() => revenge.MainNode.m_finishButton.touchable), "revenge not done");

			// The revenge's reward: reward 202 of the area's revenge rewards, 1500 gold.
			RewardWindow loot = Game.Open<RewardWindow>(revenge.MainNode.m_finishButton);
			Assert.Equal(gold + 1500, Game.Count("gold"));
			loot.CloseBtnEvent();
			// Back in the records, the revenged raid is gone.
			Assert.True(Game.RunUntil(() => !SpaceShipDataHandler.Instance.RecordList.Any(r => DictionaryConvert.intValue(r, "userId") == raider)));

			// A raid, then the records opened at once: their reply keeps the record that the raid's
			// queued push brings again, and the push still merges into the kept records.
			Game.Close(before);
			Game.Arrange(t => t["item"]["items"]["1"]["count"] = 1, "item");
			Assert.True(Game.RunUntil(() => NTPManger.Instance.time >= SpaceShipDataHandler.Instance.GetRecordListTime, 40));
			Game.Call(raider, "spaceShip.surpriseAttack", ("opponentId", Game.Me), ("revengeListId", 0), ("surpriseRevenge", 0));
			Game.Open<BattleRevengeWindow>(home.m_messageNode.m_messageButton);
			Assert.True(Game.RunUntil(() => JObject.Parse(Common.StringFromUserDefaults(SpaceShipDataHandler.CacheRecordListKey)).Properties().Any(r => (int)r.Value["userId"] == raider && r.Value["isAdd"] != null)), "the raid's push of a record the records' reply had kept was not merged");
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void ARaidThatBrokeAPartOwesCompensationThatThePresentedRewardClaimsFromTheMap()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		string ship = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().SpaceShipId.ToString();
		JToken parts = null;
		// No shield, and part 1 the only part a raid can break.
		Game.Arrange(t =>
		{
			parts = t["spaceShip"]["spaceShips"][ship]["parts"].DeepClone();
			t["item"]["items"]["1"]["count"] = 0;
			foreach (JProperty part in ((JObject)t["spaceShip"]["spaceShips"][ship]["parts"]).Properties())
			{
				part.Value["level"] = part.Name == "1" ? 1 : 0;
				part.Value["status"] = 0;
			}
		}, "item", "spaceShip/spaceShips/" + ship);
		try
		{
			int raider = Raider(out string name);
			AreaMapWindow map = Game.OpenMap();

			Game.Call(raider, "spaceShip.surpriseAttack", ("opponentId", Game.Me), ("revengeListId", 0), ("surpriseRevenge", 0));
			AreaBattleInfoNode info = (AreaBattleInfoNode)map.MainNode.m_battleInfo;
			Assert.True(Game.RunUntil(() => info.visible && info.m_userText.text == name), "no battle info");
			string part = string.Format(Common.LocalizedStringForKey("{0}{1}"), string.Format(Common.LocalizedStringForKey("Lv.{0}"), 1), ShipPart(1));
			Assert.Equal(string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("损坏了你的"), "[color=#7051af]" + part + "[/color]"), info.m_titleLabel1.text);

			// Closing the records the info leads to brings up the raid's compensation (after a
			// revenge pack, if one is on offer): reward 201 of the area's surprise rewards.
			BattleRevengeWindow records = Game.Open<BattleRevengeWindow>(info.m_button);
			int gold = Game.Count("gold");
			records.CloseBtnEvent();
			EspecialRewardWindow presented = Comes<EspecialRewardWindow>(map);
			Assert.Equal(EspecialRewardWindow.Presented, presented?.Type);
			Game.Open<RewardWindow>(presented.MainNode.m_node.m_okButton);
			Assert.Equal(gold + 1000, Game.Count("gold"));
			Assert.Null(UserDataHandler.Instance.AttackedReward);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["spaceShip"]["spaceShips"][ship]["parts"] = parts, "spaceShip/spaceShips/" + ship);
		}
	}

	[Fact]
	public void ComingBackAnHourLaterTheLogInOwesTheOfflineRewardThatTheReLoginWindowClaims()
	{
		Game.Home();
		Game.Arrange(t => t["user"]["lastLoginTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600);
		int logins = Game.Sent("user.login").Count, accepted = Game.Sent("user.acceptOfflineReward").Count;

		// Back from more than a minute in the background, the game loads and logs in again; the
		// offline reward comes after the pop-ups still open.
		int scenes = Game.Scenes.Count;
		GlobalController.Instance.ReloadGame(true);
		Assert.True(Game.RunUntil(() => Game.Scenes.Count == scenes + 2 && Game.Find<EduController>() != null), "not home again");
		EspecialRewardWindow window = Comes<EspecialRewardWindow>(null);
		Assert.Equal(EspecialRewardWindow.ReLogin, window?.Type);
		Assert.Equal(logins + 1, Game.Sent("user.login").Count);
		Dictionary<string, int> reward = RewardDataHandler.Instance.GetRewardConfig(DictionaryConvert.intValue(UserDataHandler.Instance.OfflineReward, "rewardId"))["list"].toList()
			.Select(r => r.toDictionary()).ToDictionary(r => (string)r["key"], r => DictionaryConvert.intValue(r, "count"));
		GList list = window.MainNode.m_node.m_listNode.m_list;
		Assert.Equal(reward.Values.Select(n => "+" + n), list.GetChildren().Cast<Desc_Reward.UI_EspecialRewardItemNode>().Select(i => i.m_countLabel.text));

		int gold = Game.Count("gold");
		Assert.True(Game.Tap(window.MainNode.m_node.m_okButton));
		Assert.True(Game.RunUntil(() => window.parent == null));
		Assert.Equal(accepted + 1, Game.Sent("user.acceptOfflineReward").Count);
		Assert.Equal(gold + reward["resourceGold"], Game.Count("gold"));
		Game.Close(new List<GObject>());
	}
}
