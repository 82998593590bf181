/*
 * Drives the home ship panel and the ship screen as xUnit tests. The tests share one account, so
 * those that break parts, change the area or empty resources put the server tables back at the
 * end. Ship opens the ship screen and closes the reward pop-up that it may raise by itself. Settle
 * closes the reward windows and pop-ups an upgrade or repair leaves, until the screen is on top
 * and touchable again. Next waits for a newly opened window of a type. Costs are checked against
 * 100 × level × ship id, with repairs at half of that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desc_EduMain;
using Desc_FreeUpgradePart;
using Desc_SpaceShip;
using Desc_SpaceShipAttire;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.NotificationCenter;
using Xunit;

/// <summary>
/// Ship parts, rewards and the next area, ship production, ship attire: from the home
/// ship panel (SpaceShipEduNode) through the ship screen and the windows it opens.
/// </summary>
public class SpaceShipTests
{
	static string ShipId
	{
		// The current ship id as a string. It is parsed back to an int in the cost formulas and
		// compared with request parameters as text.
		get { return SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().SpaceShipId.ToString(); }
	}

	static int Gold
	{
		// This reads the client's cached gold, so it reflects only what the client was last sent.
		get { return ResourceDataHandler.Instance.GetResourceData("gold").Count; }
	}

	static SpaceShipEduNode Panel()
	{
		return (SpaceShipEduNode)Game.Home().m_spaceShipNode;
	}

	/// <summary>
	/// The window of type T that the action opens (not one that was open before).
	/// </summary>
	static T Next<T>(Action action) where T : Window
	{
		// The window on top before the action is kept, so a window of type T that was already open
		// is not mistaken for the new one.
		T before = Game.Top<T>(), window = null;
		action();
		// The lambda assigns window on each check, so when the wait ends it holds the window that
		// passed the test.
		Assert.True(Game.RunUntil(() => (window = Game.Top<T>()) != null && window != before), "no " + typeof(T).Name);
		return window;
	}

	/// <summary>
	/// The ship screen. When a ship reward is claimable (and no guide step holds it back) the
	/// screen opens the reward pop-up over itself; that is closed with its back button.
	/// </summary>
	static SpaceShipWindow Ship(SpaceShipEduNode panel)
	{
		// A reward pop-up that was already open is remembered and left alone. Only one the ship
		// screen opened itself is closed.
		SpaceShipRewardPopupWindow before = Game.Top<SpaceShipRewardPopupWindow>();
		SpaceShipWindow window = Game.Open<SpaceShipWindow>(panel.m_upgradeButton);
		// Half a second lets the screen raise its reward pop-up before the check.
		Game.Run(0.5f);
		SpaceShipRewardPopupWindow rewards = Game.Top<SpaceShipRewardPopupWindow>();
		if (rewards != null && rewards != before)
			Back(rewards);
		return window;
	}

	static void Back(SpaceShipRewardPopupWindow popup)
	{
		// The pop-up is closed with its own back button.
		Game.Close(popup, popup.MainNode.m_rewardNode.m_backButoun);
	}

	static List<SpaceShipPartNode> Parts(SpaceShipWindow window)
	{
		GList list = window.SpaceShipPartListNode.m_list;
		return Enumerable.Range(0, list.numChildren).Select(i => (SpaceShipPartNode)list.GetChildAt(i)).ToList();
	}

	static int Bar(SpaceShipPartNode part)
	{
		// The bar's filled length is the number of visible GLoader segments in the progress node.
		// The tests compare it with the part's level.
		return part.m_progress.GetChildren().OfType<GLoader>().Count(segment => segment.visible);
	}

	/// <summary>
	/// What an upgrade or repair leaves on top of the ship screen (reward windows, the reward
	/// pop-up, a queued home pop-up), closed until the screen is on top again.
	/// </summary>
	static void Settle(SpaceShipWindow window)
	{
		// Each close is followed by a second of run time, so the next queued pop-up can appear
		// before the loop checks again.
		Game.Run(1);
		for (PopupWindow top; (top = Game.Top<PopupWindow>()) != window;)
		{
			if (top is RewardWindow reward)
				Game.Close(reward, reward.MainNode.m_node.m_okButton);
			else if (top is SpaceShipRewardPopupWindow popup)
				Back(popup);
			else
				Game.Close(top);
			Game.Run(1);
		}
		// Even with the screen on top it stays untouchable while its own animations run, so this
		// waits for touch.
		Assert.True(Game.RunUntil(() => window.MainNode.touchable), "the ship screen stays locked");
	}

	[Fact]
	public void UpgradingAPartPaysTheNextLevelAndFillsItsBar()
	{
		SpaceShipEduNode panel = Panel();
		// The "resource" path resyncs all resources, and 10000 gold covers any single part
		// upgrade.
		Game.Arrange(t => t["resource"]["gold"]["count"] = 10000, "resource");
		SpaceShipWindow window = Ship(panel);
		SpaceShipPartNode part = Parts(window).First(p => p.m_status.selectedPage == "Upgrade");
		int level = part.PartData.Level;
		// For example, level 2 on ship 1 costs 100 × 3 × 1 = 300 gold.
		int cost = 100 * (level + 1) * int.Parse(ShipId);
		Assert.Equal(cost.ToString(), ((Desc_Common.CostButton)part.m_costBtn).m_costLabel.text);

		Assert.True(Game.Tap(part.m_costBtn));
		// The part data is updated in place when the reply arrives, so the same node shows the new
		// level.
		Assert.True(Game.RunUntil(() => part.PartData.Level == level + 1));
		Settle(window);

		ReceivedRequest sent = Game.Sent("spaceShip.upgradePart").Last();
		Assert.Equal(ShipId, sent.Params["spaceShipId"]);
		Assert.Equal(part.PartData.PartId.ToString(), sent.Params["partId"]);
		// After the upgrade the bar shows level + 1 segments.
		Assert.Equal(level + 1, Bar(part));
		// The button already shows the following level's cost: 100 × (level + 2) × ship id.
		Assert.Equal((100 * (level + 2) * int.Parse(ShipId)).ToString(), ((Desc_Common.CostButton)part.m_costBtn).m_costLabel.text);
		Assert.Equal(10000 - cost, Gold);
		Game.Close(window);
	}

	[Fact]
	public void TheRewardPopupClaimsAnUnlockedShipReward()
	{
		SpaceShipWindow window = Ship(Panel());
		SpaceShipRewardPopupWindow popup = Game.Open<SpaceShipRewardPopupWindow>(window.SideButton);
		// A claimable cell may appear or become touchable only after the pop-up's opening
		// animation, so both are waited for.
		Assert.True(Game.RunUntil(() => popup.GetCanSpaceShipRewardCellNode() != null && popup.GetCanSpaceShipRewardCellNode().m_rewardNode.touchable));
		SpaceShipRewardCellNode cell = popup.GetCanSpaceShipRewardCellNode();
		SpaceShipRewardData reward = cell.RewardData;
		// The reward config's "list" holds one entry per item, and the cell shows one list item
		// for each.
		List<object> items = DictionaryConvert.listValue(RewardDataHandler.Instance.GetRewardConfig(reward.rewardId), "list");
		Assert.Equal(items.Count, cell.m_rewardNode.m_rewardList.numItems);

		// Tapping the claimable reward sends spaceShip.claimSpaceShipReward and opens a
		// RewardWindow.
		RewardWindow shown = Game.Open<RewardWindow>(cell.m_rewardNode);

		Assert.Equal(reward.id.ToString(), Game.Sent("spaceShip.claimSpaceShipReward").Last().Params["spaceShipRewardId"]);
		Assert.True(SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardData(reward.id).claimed);
		Assert.Equal(items.Count, shown.MainNode.RewardConfigs.Count);
		Game.Close(shown, shown.MainNode.m_node.m_okButton);
		// "finshAndGet" is the cell's claimed page name, checked together with the back button
		// becoming tappable.
		Assert.True(Game.RunUntil(() => popup.GetSpaceShipRewardCellNode(reward.id).m_rewardNode.m_status.selectedPage == "finshAndGet" && popup.MainNode.m_rewardNode.m_backButoun.touchable), "the cell is not shown claimed");
		Back(popup);
		Game.Close(window);
	}

	[Fact]
	public void ABrokenPartIsRepairedWithGoldOrAFixItem()
	{
		SpaceShipEduNode panel = Panel();
		string ship = ShipId;
		// Two parts broken by raids while the player was away, gold and a Fix item to repair them.
		Game.Arrange(t =>
		{
			// Each broken part gets at least level 1, so its repair cost, which scales with level,
			// is above zero.
			JObject parts = (JObject)t["spaceShip"]["spaceShips"][ship]["parts"];
			foreach (string id in new[] { "3", "4" })
			{
				parts[id]["level"] = Math.Max(1, (int)parts[id]["level"]);
				// Status 1 is the broken state, shown as the "FixItem" page.
				parts[id]["status"] = 1;
			}
			t["resource"]["gold"]["count"] = 10000;
			// One Fix item (id 17) is held for the item repair.
			t["item"]["items"]["17"]["count"] = 1;
		}, "resource", "item/items/17", "spaceShip/spaceShips/" + ship);
		// The home panel's upgrade button already shows the repair state once the ship is
		// resynced.
		Assert.Equal("upgradeFix", panel.m_upgradeButton.m_status.selectedPage);
		SpaceShipWindow window = Ship(panel);
		// List positions 2 and 3 are parts 3 and 4, as the partIds in the sent requests confirm.
		SpaceShipPartNode byGold = Parts(window)[2], byItem = Parts(window)[3];
		Assert.Equal("FixItem", byGold.m_status.selectedPage);
		// For example, a level 4 part on ship 1 costs 100 × 4 × 1 × 0.5 = 200 gold. The int cast
		// drops any fraction.
		int goldCost = (int)(100 * byGold.PartData.Level * int.Parse(ship) * 0.5f);

		Assert.True(Game.Tap(byGold.m_resourceFixButton));
		Assert.True(Game.RunUntil(() => byGold.m_status.selectedPage != "FixItem"));
		Settle(window);
		Assert.True(Game.Tap(byItem.m_itemFixButton));
		Assert.True(Game.RunUntil(() => byItem.m_status.selectedPage != "FixItem"));
		Settle(window);

		// The gold repair sends type "cost" and the item repair "costItem", in the order they were
		// tapped.
		List<ReceivedRequest> fixes = Game.Sent("spaceShip.fixPart").TakeLast(2).ToList();
		Assert.Equal(new[] { "3/cost", "4/costItem" }, fixes.Select(r => r.Params["partId"] + "/" + r.Params["type"]));
		Assert.All(fixes, r => Assert.Equal(ship, r.Params["spaceShipId"]));
		Assert.Equal(10000 - goldCost, Gold);
		Assert.Equal(0, ItemDataHandler.Instance.GetItemData(ItemId.Fix).Count);
		Assert.All(new[] { byGold, byItem }, p => Assert.Equal(Desc_SpaceShip.SpaceShipPartDataStatus.Normal, p.PartData.Status));
		// With no part broken, the panel's button returns to the "upgradeLevel" state.
		Assert.Equal("upgradeLevel", panel.m_upgradeButton.m_status.selectedPage);
		Game.Close(window);
	}

	[Fact]
	public void TheFreeUpgradeAsksForAFacebookBindAndIsWithdrawnWhenDeclined()
	{
		SpaceShipWindow window = Ship(Panel());
		// Single requires exactly one part to be offering the social upgrade.
		SpaceShipPartNode part = Parts(window).Single(p => p.m_status.selectedPage == "SocialUpgrade");
		int before = Game.Sent("Statistic.add").Count;

		// Connect: the sign-in stand-in answers cancelled, the game says the log-in failed and keeps
		// the offer (one failure of the two it allows).
		BindAndInviteWindow bind = Game.Open<BindAndInviteWindow>(part.m_upgradeButton);
		UI_BindAndInvitePopupNode node = (UI_BindAndInvitePopupNode)bind.contentPane;
		Assert.Equal("bind", node.m_status.selectedPage);
		// The button's label is "+" and the count of the first entry of the bind reward's list.
		Assert.Equal("+" + DictionaryConvert.intValue(ListConvert.dictionaryValue(DictionaryConvert.listValue(RewardDataHandler.Instance.GetRewardConfig(UserDataHandler.Instance.GetBindFacebookRewardId("shipBindFacebookReward")), "list"), 0), "count"), ((Desc_Base.LoginButton)node.m_node.m_facebookButton).m_countLabel.text);
		AlertWindow failed = Game.Open<AlertWindow>(node.m_node.m_facebookButton);
		Assert.Equal(Common.LocalizedStringForKey("FaceBook 登录失败"), ((Desc_Base.UI_AlertNode)failed.contentPane).m_contentLabel.text);
		// Only one statistic is added by the tap, and no bind request follows the failed sign-in.
		Assert.Equal("Statistic_ClickFacebookBindButtonCount", Game.Sent("Statistic.add").Skip(before).Single().Params["statisticKey"]);
		Assert.Empty(Game.Sent("user.bindThirdId"));
		Game.Close(failed, failed.ConfirmButton);
		// The close button opens a confirmation alert, and cancelling it here leaves the part
		// still offering the social upgrade.
		Game.Close(bind, Game.Open<AlertWindow>(node.m_closeButton).CancelButton);
		Assert.Equal("SocialUpgrade", part.m_status.selectedPage);

		// Declining: closing the window and confirming loses the chance; the part offers the paid
		// upgrade instead.
		bind = Game.Open<BindAndInviteWindow>(part.m_upgradeButton);
		AlertWindow confirm = Game.Open<AlertWindow>(((UI_BindAndInvitePopupNode)bind.contentPane).m_closeButton);
		Assert.Equal(Common.LocalizedStringForKey("COLSE WINDOW WILL LOSE THIS SPECIAL CHANCE! ARE YOU SURE?"), ((Desc_Base.UI_AlertNode)confirm.contentPane).m_contentLabel.text);
		// This time the same close path withdraws the offer, and the part falls back to the paid
		// upgrade page.
		Game.Close(bind, confirm.CancelButton);
		Assert.Equal("Upgrade", part.m_status.selectedPage);
		Game.Close(window);
	}

	[Fact]
	public void AFullShipEvolvesAndTheNextAreaOpens()
	{
		SpaceShipEduNode panel = Panel();
		Assert.Equal(1, AreaDataHandler.Instance.AreaId);
		JToken area = null, ship = null;
		// Three parts at their top level, the fourth one level short of it.
		Game.Arrange(t =>
		{
			// The area table and ship 1 are cloned before they are changed, so the end of the test
			// can restore them.
			area = t["area"].DeepClone();
			ship = t["spaceShip"]["spaceShips"]["1"].DeepClone();
			foreach (JProperty part in ((JObject)t["spaceShip"]["spaceShips"]["1"]["parts"]).Properties())
			{
				// Parts other than 4 are at level 10 with their reward claimed. Part 4 is at 9 and
				// unclaimed, so one upgrade completes the ship.
				part.Value["level"] = part.Name == "4" ? 9 : 10;
				part.Value["status"] = 0;
				part.Value["claimed"] = part.Name != "4";
			}
			t["resource"]["gold"]["count"] = 10000;
		}, "resource", "spaceShip/spaceShips/1");
		SpaceShipWindow window = Ship(panel);

		// Upgrading part 4 shows the full-ship reward, and the area id has already moved on to 2.
		RewardWindow reward = Game.Open<RewardWindow>(Parts(window)[3].m_costBtn);
		Assert.Equal(Common.LocalizedStringForKey("飞船满级奖励"), reward.MainNode.RewardTitle);
		Assert.Equal(2, AreaDataHandler.Instance.AreaId);

		// Closing the reward window opens the evolve screen, which Next waits for.
		SpaceShipEvolveAnimeWindow evolve = Next<SpaceShipEvolveAnimeWindow>(() => Game.Close(reward, reward.MainNode.m_node.m_okButton));
		SpaceShipEvolveNode node = (SpaceShipEvolveNode)evolve.contentPane;
		// Game.Tap is retried until the button accepts a tap, since the evolve screen ignores taps
		// while it animates.
		Assert.True(Game.RunUntil(() => Game.Tap(node.m_sureButton)), "the evolve screen takes no tap");
		Assert.Equal(Common.LocalizedStringForKey("EVOLVE SUCCESSFULLY"), ((Desc_Base.SoildLabel)node.m_titleLabel).Text);
		AreaMapUnlockWindow unlock = null;
		Assert.True(Game.RunUntil(() => (unlock = Game.Top<AreaMapUnlockWindow>()) != null), "no area unlock");
		// The new area's cell is titled with the name of the area of its ship.
		Assert.Equal(AreaDataHandler.Instance.GetCurrentAreaData().Name.ToUpper(), ((Desc_Base.SoildLabel)((AreaMapUI.UI_AreaMapCellNode)unlock.MainNode.m_listNode.m_list.GetChildAt(1)).m_titleLabel).Text);
		AreaMapWindow map = null;
		Assert.True(Game.RunUntil(() => (map = Game.Top<AreaMapWindow>()) != null), "no area map");
		Assert.Null(unlock.parent);
		// When the area map takes over, both the unlock window and the ship screen have been
		// closed.
		Assert.Null(window.parent);

		Assert.Equal("2", SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().SpaceShipId.ToString());
		// The pattern match gives 0 when the grade node is not a GradeNode, and the assertion then
		// fails.
		Assert.Equal(2, panel.m_gradeNode is Desc_Icon.GradeNode grade ? grade.Count : 0);
		// The map takes taps once it has played the new area's unlock.
		Assert.True(Game.RunUntil(() => Game.Tap(map.contentPane.GetChild("closeButton")) && map.parent == null), "the map stays");

		// Back to the first area and its ship as they were, for the other tests.
		Game.Arrange(t =>
		{
			// Restoring the clones puts the client back in area 1 with ship 1 as it was.
			t["area"] = area;
			t["spaceShip"]["spaceShips"]["1"] = ship;
		}, "area", "spaceShip/spaceShips/1");
		Assert.Equal(1, AreaDataHandler.Instance.AreaId);
	}

	[Fact]
	public void CollectingProductionAddsWhatTheShipMadeAndReschedulesItsNotification()
	{
		SpaceShipEduNode panel = Panel();
		// A new account's ship systems (those of a player registered now): no production yet, and
		// the panel shows no production button.
		JToken fresh = null;
		// A newly registered account's unlockSystem table is cloned to learn a fresh player's
		// flags for these two systems.
		Server.Arrange(Game.Register("Fresh", out _), t => fresh = t["unlockSystem"].DeepClone());
		// A flag missing from the fresh table counts as false.
		Game.Arrange(t => { foreach (string system in new[] { "spaceShipProduce", "spaceShipAttire" }) t["unlockSystem"][system] = fresh[system] ?? false; }, "unlockSystem");
		// Resyncing the whole ship with no change drops any production data the client held.
		Game.Arrange(t => { }, "spaceShip");
		Assert.Null(SpaceShipDataHandler.Instance.ProductionData);
		Assert.Equal("NoProduce", panel.m_status.selectedPage);

		// Production (and attire, unlocked with it) opened twenty minutes ago: two cycles made.
		long started = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2 * 600 - 5;
		Game.Arrange(t =>
		{
			t["unlockSystem"]["spaceShipProduce"] = t["unlockSystem"]["spaceShipAttire"] = true;
			t["spaceShip"]["production"] = new JObject { ["current"] = 0, ["settleTime"] = started };
		}, "unlockSystem", "spaceShip/production");
		SpaceShipProductionData production = SpaceShipDataHandler.Instance.ProductionData;
		// Two cycles make twice ProduceCount, and the gold before collecting is kept for
		// comparison.
		int made = 2 * production.ProduceCount, gold = Gold;
		Assert.True(Game.RunUntil(() => panel.m_productionButton.m_hasNew.selectedPage == "YES"));

		NewProductionWindow window = Game.Open<NewProductionWindow>(panel.m_productionButton);
		NewProductionNode node = (NewProductionNode)((UI_NewProductionPopupNode)window.contentPane).m_productionInfoNode;
		Assert.Equal(made.ToString(), node.m_currentCount.text);
		Assert.Equal(production.Storage.ToString(), node.m_storageCount.text);
		Assert.Equal("normal", node.m_grabButton.m_status.selectedPage);
		int claims = Game.Sent("spaceShip.claimProduction").Count;
		// Single finds exactly one scheduled production notification and reads its trigger time.
		Func<DateTime> reminder = () => UTNotifications.Manager.Instance.ScheduledNotifications.Single(n => n.id == (int)LocalNotificationId.LocalNotificationNameSpaceShipProduction).triggerTime;
		// The reminder time before collecting.
		DateTime full = reminder();

		RewardWindow reward = Game.Open<RewardWindow>(node.m_grabButton);
		Assert.Equal(ShipId, Game.Sent("spaceShip.claimProduction").Last().Params["spaceShipId"]);
		Assert.Equal(made, DictionaryConvert.intValue(ListConvert.dictionaryValue(reward.MainNode.RewardConfigs, 0), "count"));
		// Everything collected is added to gold.
		Assert.Equal(gold + made, Gold);
		Assert.Equal("0", node.m_currentCount.text);
		// The "storage full" reminder moves on by the two cycles collected.
		Assert.InRange((reminder() - full).TotalSeconds, 2 * production.ProduceTime - 3, 2 * production.ProduceTime + 3);
		// The rescheduled reminder matches the production's FullTime.
		Assert.InRange((reminder() - DateTimeOffset.FromUnixTimeSeconds(production.FullTime).UtcDateTime).TotalSeconds, -3, 3);
		Game.Close(reward, reward.MainNode.m_node.m_okButton);

		// With nothing made the collect button sends nothing.
		Assert.Equal("disable", node.m_grabButton.m_status.selectedPage);
		Assert.True(Game.Tap(node.m_grabButton));
		Game.Run(1);
		// Only the first collect sent a request, so the disabled button sent nothing.
		Assert.Equal(claims + 1, Game.Sent("spaceShip.claimProduction").Count);
		Game.Close(window);
	}

	/// <summary>
	/// With no slogan, the open slogan list's GO leads to the honour shop; a slogan bought in its
	/// market for honour shows in the list still open, to select and take off.
	/// </summary>
	[Fact]
	public void TheAttireWindowListsASloganBoughtThroughItsGoButtonThenSelectsAndRemovesIt()
	{
		SpaceShipEduNode panel = Panel();
		// Honour to spend and every market slot open.
		Game.Arrange(t => { t["item"]["items"]["41"]["count"] = 0; t["resource"]["honour"]["count"] = 20; t["shop"]["shopSlotsCount"] = 6; }, "item", "resource", "shop");
		SpaceShipAttireWindow window = Game.Open<SpaceShipAttireWindow>(panel.m_attireButton);
		Desc_SpaceShipAttire.SpaceShipAttireNode slot = (Desc_SpaceShipAttire.SpaceShipAttireNode)((UI_SpaceShipAttirePopupNode)window.contentPane).m_node.m_sloganNode;
		Assert.Equal("none", slot.m_status.selectedPage);

		// Tapping the slogan slot opens the list, which shows "NoSlogan" while none is held.
		SpaceShipSelectItemWindow select = Game.Open<SpaceShipSelectItemWindow>(slot);
		UI_SpaceShipSelectItemNode list = (UI_SpaceShipSelectItemNode)select.contentPane;
		Assert.Equal("NoSlogan", list.m_status.selectedPage);
		HonourShopWindow honour = Game.Open<HonourShopWindow>(list.m_goButton);
		GList cells = ((Desc_Shop.HonourShopNode)honour.MainNode.m_shop).m_list;
		Desc_Shop.ShopCellNode2 sloganCell = null;
		// The market cells may fill after the shop opens, so the search for an unlocked cell
		// selling "itemSlogan41" is retried.
		Assert.True(Game.RunUntil(() => (sloganCell = Enumerable.Range(0, cells.numChildren).Select(i => (Desc_Shop.ShopCellNode2)cells.GetChildAt(i))
			.FirstOrDefault(c => c.m_status.selectedPage != "slotLock" && ShopDataHandler.Instance.GetProductData(c.ShopSlotData.productId)?.Key == "itemSlogan41")) != null), "no slogan in the market");
		// The windows open before the purchase are saved, so only those the purchase opens are
		// closed afterwards.
		List<GObject> before = Game.Windows();
		Assert.True(Game.Tap(sloganCell.m_purchaseButton));
		Assert.True(Game.RunUntil(() => ItemDataHandler.Instance.GetItemData((ItemId)41).Count == 1), "no slogan bought");
		// The slogan cost 10 honour: 20 - 10 = 10.
		Assert.Equal(10, Game.Count("honour"));
		Game.Close(before);
		Game.Close(honour);
		// The select list, still open under the shop, updated itself to show the new slogan.
		Assert.Equal("HasSlogan", list.m_status.selectedPage);
		SelectItemCellNode cell = (SelectItemCellNode)list.m_list.GetChildAt(0);
		Assert.Equal("unselected", cell.m_selectButton.m_status.selectedPage);
		Assert.True(Game.Tap(cell.m_selectButton));
		Assert.True(Game.RunUntil(() => cell.m_selectButton.m_status.selectedPage == "selected"));
		ReceivedRequest sent = Game.Sent("item.setSelected").Last();
		// Selecting sends item.setSelected with mode "item.slogan" and the item's id.
		Assert.Equal(("item.slogan", cell.ItemData.ItemId.ToString()), (sent.Params["mode"], sent.Params["itemId"]));
		Assert.Equal("item", slot.m_status.selectedPage);
		Assert.Equal(cell.ItemData.ItemId, slot.ItemData.ItemId);

		// Tapping the selected item takes it off (item -1).
		Assert.True(Game.RunUntil(() => Game.Tap(cell.m_selectButton)));
		Assert.True(Game.RunUntil(() => cell.m_selectButton.m_status.selectedPage == "unselected"));
		// Taking the slogan off sends item id "-1", and the slot returns to "none".
		Assert.Equal("-1", Game.Sent("item.setSelected").Last().Params["itemId"]);
		Assert.Equal("none", slot.m_status.selectedPage);
		Game.Close(select);
		Game.Close(window);
	}

	[Fact]
	public void AShortageStopsAnUpgradeOrARepairBeforeAnyRequest()
	{
		SpaceShipEduNode panel = Panel();
		string ship = ShipId;
		int gold = 0, items = 0;
		JToken part4 = null;
		// No gold, no Fix item, and the fourth part broken.
		Game.Arrange(t =>
		{
			// The previous gold, Fix count and part 4 are saved so the end of the test can restore
			// them.
			gold = (int)t["resource"]["gold"]["count"];
			items = (int)t["item"]["items"]["17"]["count"];
			part4 = t["spaceShip"]["spaceShips"][ship]["parts"]["4"].DeepClone();
			t["resource"]["gold"]["count"] = 0;
			t["item"]["items"]["17"]["count"] = 0;
			// Part 4 is broken at level 1 or more, so both of its repair buttons show.
			t["spaceShip"]["spaceShips"][ship]["parts"]["4"]["level"] = Math.Max(1, (int)part4["level"]);
			t["spaceShip"]["spaceShips"][ship]["parts"]["4"]["status"] = 1;
		}, "resource", "item/items/17", "spaceShip/spaceShips/" + ship);
		SpaceShipWindow window = Ship(panel);
		List<SpaceShipPartNode> parts = Parts(window);
		// The baseline counts every spaceShip request, so any upgrade or repair request would be
		// noticed.
		int sent = Game.Sent().Count(r => r.Module == "spaceShip");

		// Each button is listed with the error code whose localized name the alert must show.
		var taps = new (GObject button, ServerErrorCode error)[]
		{
			(parts.First(p => p.m_status.selectedPage == "Upgrade").m_costBtn, ServerErrorCode.GOLD_NOT_ENOUGH),
			(parts[3].m_resourceFixButton, ServerErrorCode.GOLD_NOT_ENOUGH),
			(parts[3].m_itemFixButton, ServerErrorCode.ResourceNotEnough),
		};
		foreach (var (button, error) in taps)
		{
			AlertWindow alert = Game.Open<AlertWindow>(button);
			// The alert text is the localization of the error code's name.
			Assert.Equal(Common.LocalizedStringForKey(ObjectConvert.toString(error)), ((Desc_Base.UI_AlertNode)alert.contentPane).m_contentLabel.text);
			Game.Close(alert, alert.ConfirmButton);
		}
		// All three refusals happened on the client, and no spaceShip request went out.
		Assert.Equal(sent, Game.Sent().Count(r => r.Module == "spaceShip"));
		Game.Close(window);

		// The saved values go back so the other tests keep their gold, Fix item and part 4.
		Game.Arrange(t =>
		{
			t["resource"]["gold"]["count"] = gold;
			t["item"]["items"]["17"]["count"] = items;
			t["spaceShip"]["spaceShips"][ship]["parts"]["4"] = part4;
		}, "resource", "item/items/17", "spaceShip/spaceShips/" + ship);
	}

	[Fact]
	public void AnUpgradeOfAPartBrokenMeanwhileIsRefusedAndTheShipIsFetchedAgain()
	{
		SpaceShipEduNode panel = Panel();
		Game.Arrange(t => t["resource"]["gold"]["count"] = 10000, "resource");
		SpaceShipWindow window = Ship(panel);
		SpaceShipPartNode part = Parts(window).First(p => p.m_status.selectedPage == "Upgrade");
		string ship = ShipId, id = part.PartData.PartId.ToString();
		JToken was = null;
		// Raided since the ship screen opened: the server has the part broken, the screen does not.
		Game.Arrange(t =>
		{
			// This Arrange names no paths, so the open screen still shows the part as upgradable
			// while the server has it broken.
			was = t["spaceShip"]["spaceShips"][ship]["parts"][id].DeepClone();
			t["spaceShip"]["spaceShips"][ship]["parts"][id]["level"] = Math.Max(1, (int)was["level"]);
			t["spaceShip"]["spaceShips"][ship]["parts"][id]["status"] = 1;
		});
		// The syncData baseline, so the single refetch caused by the refusal can be singled out.
		int syncs = Game.Sent("user.syncData").Count;

		// The upgrade request reaches the server, which refuses it, and the reply opens this
		// alert.
		AlertWindow refused = Game.Open<AlertWindow>(part.m_costBtn);
		Assert.Equal("THIS PART HAS CHANGED. TRY AGAIN.", ((Desc_Base.UI_AlertNode)refused.contentPane).m_contentLabel.text);
		// The client refetches the ship and redraws the part as broken.
		Assert.True(Game.RunUntil(() => part.m_status.selectedPage == "FixItem"), "the part is not shown broken");
		// The refetch asks only for this ship's path, sent as a JSON array of key paths.
		Assert.Equal("[[\"spaceShip\",\"spaceShips\",\"" + ship + "\"]]", Game.Sent("user.syncData").Skip(syncs).Single().Params["key"]);
		// A refused upgrade costs no gold.
		Assert.Equal(10000, Gold);
		Game.Close(refused, refused.ConfirmButton);
		// The refusal gives the screen back to the player.
		Game.Close(window);

		// The part is restored on the server and resynced to the client.
		Game.Arrange(t => t["spaceShip"]["spaceShips"][ship]["parts"][id] = was, "spaceShip/spaceShips/" + ship);
	}
}
