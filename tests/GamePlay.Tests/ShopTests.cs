using System;
using System.Collections.Generic;
using System.Linq;
using Desc_Base;
using Desc_EduMain;
using Desc_Shop;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.NotificationCenter;
using Xunit;

/// <summary>
/// J23 shop and in-app purchase, J24 honour shop, J25 gift and energy packs, J35 rewarded ads: from
/// the home screen's top bar and gift button, and from the area map when energy runs out. The
/// billing stand-in answers every purchase unpaid and the ads stand-in has no ad.
/// </summary>
public class ShopTests
{
	static int Me
	{
		get { return UserDataHandler.Instance.GetUserId(); }
	}

	/// <summary>
	/// Changes this player's tables on the server, then has the client fetch the given tables with
	/// the game's resync command (user.syncData).
	/// </summary>
	static void Arrange(Action<JObject> tables, params string[] modules)
	{
		Server.Arrange(Me, tables);
		object observer = new object();
		int synced = 0;
		NotificationCenter.Default.Register("SyncDataResult", observer, msg => synced++);
		UserDataHandler.Instance.WebSyncServerData(modules.Select(m => new List<string> { m }).ToList());
		Assert.True(Game.RunUntil(() => synced == modules.Length), "no sync");
		NotificationCenter.Default.RemoveRegister(observer);
	}

	static int Count(string resource)
	{
		return ResourceDataHandler.Instance.GetResourceData(resource).Count;
	}

	static MainTopUI TopBar()
	{
		Game.Home();
		return (MainTopUI)((UI_EduMainNode)Game.Find<UIPanel>().ui).m_topUI;
	}

	static T Open<T>(GObject button) where T : Window
	{
		T window = null;
		Assert.True(Game.Tap(button));
		Assert.True(Game.RunUntil(() => (window = Game.Top<T>()) != null), "no " + typeof(T).Name);
		return window;
	}

	static void Close(Window window, GObject button = null)
	{
		Assert.True(Game.Tap(button ?? window.contentPane.GetChild("closeButton")));
		Assert.True(Game.RunUntil(() => !window.onStage));
	}

	static ShopCellNode2 Cell(GList list, Func<ShopCellNode2, bool> match)
	{
		return Enumerable.Range(0, list.numChildren).Select(i => (ShopCellNode2)list.GetChildAt(i)).First(match);
	}

	/// <summary>
	/// The values of one parameter in the requests sent since the first from.
	/// </summary>
	static List<string> Sent(string command, string key, int from)
	{
		return Game.Sent(command).Skip(from).Select(r => r.Params[key]).ToList();
	}

	[Fact]
	public void TheTopBarShopSellsThePremiumChestForGemsAndShowsItsRewards()
	{
		MainTopUI top = TopBar();
		Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
		int before = Game.Sent("shop.buyProduct").Count;

		OnlyShopWindow shop = Open<OnlyShopWindow>(top.m_shopButton);
		Assert.False(shop.TopView.m_shopButton.visible);
		OnlyShopNode node = (OnlyShopNode)((UI_OnlyShopPopupNode)shop.contentPane).m_shop;
		Assert.True(Game.Tap(node.m_tab2));
		RewardWindow reward = Open<RewardWindow>(Cell(node.m_list, c => c.ProductData.ProductId == (int)ShopProductID.PREMIUM_CHEST).m_purchaseButton);

		Assert.Equal(new[] { "301" }, Sent("shop.buyProduct", "productId", before));
		Assert.Equal(3, reward.MainNode.RewardConfigs.Count);
		Assert.Equal(120, Count("gem"));
		Close(reward, reward.MainNode.m_node.m_okButton);
		Close(shop);
	}

	[Fact]
	public void ShortOfGemsTheShopOffersAGemPackThatTheUnpaidStoreDoesNotGrant()
	{
		MainTopUI top = TopBar();
		Arrange(t => t["resource"]["gem"]["count"] = 5, "resource");
		int bought = Game.Sent("shop.buyProduct").Count, validated = Game.Sent("pay.iapValidating").Count;

		// The gem counter's + opens the shop on its resources tab.
		OnlyShopWindow shop = Open<OnlyShopWindow>(((ResourceUI)top.m_resource.m_resource.GetChild("gem")).m_resourceNode.m_addBtn);
		OnlyShopNode node = (OnlyShopNode)((UI_OnlyShopPopupNode)shop.contentPane).m_shop;
		IAPAlertWindow offer = Open<IAPAlertWindow>(Cell(node.m_list, c => c.ProductData.ProductId == 102).m_purchaseButton);
		UI_IAPAlertNode prompt = (UI_IAPAlertNode)offer.contentPane;
		Assert.Equal("$0.99", prompt.m_okButton.title);

		// The store answers unpaid (cancelled): the prompt stays, ready again, and nothing is granted.
		Assert.True(Game.Tap(prompt.m_okButton));
		Assert.False(prompt.m_okButton.touchable);
		Assert.True(Game.RunUntil(() => prompt.m_okButton.touchable));
		Close(offer, prompt.m_cancelButton);

		// The gem pack bought from its own cell goes the same way.
		ShopCellNode2 pack = Cell(node.m_list, c => c.ProductData.ProductId == 101);
		Assert.Equal("iap", pack.m_purchaseButton.m_status.selectedPage);
		Assert.True(Game.Tap(pack.m_purchaseButton));
		Assert.False(pack.m_purchaseButton.touchable);
		Assert.True(Game.RunUntil(() => pack.m_purchaseButton.touchable));
		Game.Run(1);

		Assert.Equal(5, Count("gem"));
		Assert.Equal(bought, Game.Sent("shop.buyProduct").Count);
		Assert.Equal(validated, Game.Sent("pay.iapValidating").Count);
		Close(shop);
		Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
	}

	/// <summary>
	/// Opens the honour shop from the top bar with honour, gems and two open market slots.
	/// </summary>
	static HonourShopWindow HonourShop(int honour)
	{
		MainTopUI top = TopBar();
		Arrange(t =>
		{
			t["resource"]["honour"]["count"] = honour;
			t["resource"]["gem"]["count"] = 200;
			t["shop"]["shopSlotsCount"] = 2;
		}, "resource", "shop");
		int before = Game.Sent("shop.getHonourSelling").Count;
		HonourShopWindow window = Open<HonourShopWindow>(top.m_honourShopButton);
		Assert.True(Game.RunUntil(() => Game.Sent("shop.getHonourSelling").Count > before));
		Game.Run(0.5f);
		return window;
	}

	static ShopCellNode2 Slot(HonourShopWindow window, int slot)
	{
		return Cell(((HonourShopNode)window.MainNode.m_shop).m_list, c => c.ShopSlotData.slotId == slot);
	}

	[Fact]
	public void TheHonourShopUnlocksAThirdSlotAndSellsItsTimedItemForHonour()
	{
		HonourShopWindow window = HonourShop(20);
		Assert.True(window.TopView.m_resource.m_resource.GetChild("honour").visible);
		Assert.Equal(new[] { 201, 202 }, new[] { 1, 2 }.Select(s => Slot(window, s).ShopSlotData.productId));
		Assert.Equal("slotLock", Slot(window, 3).m_status.selectedPage);
		int before = Game.Sent("shop.unlockHonourSlot").Count, bought = Game.Sent("shop.buyHonourProduct").Count;

		Assert.True(Game.Tap(Slot(window, 3).m_purchaseButton));
		Assert.True(Game.RunUntil(() => Slot(window, 3).m_status.selectedPage == "buy"));
		Assert.Equal(new[] { "3" }, Sent("shop.unlockHonourSlot", "slot", before));
		Assert.Equal(140, Count("gem"));

		Assert.True(Game.Tap(Slot(window, 3).m_purchaseButton));
		Assert.True(Game.RunUntil(() => Slot(window, 3).m_purchaseButton.m_status.selectedPage == "bought"));
		Assert.Equal(new[] { "203" }, Sent("shop.buyHonourProduct", "productId", bought));
		Assert.Equal(10, Count("honour"));

		// The timed item bought is running: its button shows how long it has left.
		ShopRefreshWindow running = Open<ShopRefreshWindow>(Slot(window, 3).m_purchaseButton);
		UI_ShopRefreshNode refresh = (UI_ShopRefreshNode)running.contentPane;
		Assert.Equal(Common.LocalizedStringForKey("Speed Stimulant"), refresh.m_titleLabel.text);
		Assert.True(Game.RunUntil(() => refresh.m_timeLabel.text.Length > 0));
		Close(running);
		Close(window);
	}

	[Fact]
	public void TheHonourShopRefusesAPurchaseShortOfHonourAndASlotOutOfTurn()
	{
		HonourShopWindow window = HonourShop(0);
		int bought = Game.Sent("shop.buyHonourProduct").Count, unlocked = Game.Sent("shop.unlockHonourSlot").Count;

		AlertWindow shortage = Open<AlertWindow>(Slot(window, 1).m_purchaseButton);
		Assert.Equal(Common.LocalizedStringForKey(ServerErrorCode.HONOUR_NOT_ENOUGH.ToString()), ((UI_AlertNode)shortage.contentPane).m_contentLabel.text);
		Close(shortage, shortage.ConfirmButton);

		AlertWindow order = Open<AlertWindow>(Slot(window, 4).m_purchaseButton);
		Assert.Equal(Common.LocalizedStringForKey("需要解锁上一个槽位"), ((UI_AlertNode)order.contentPane).m_contentLabel.text);
		Close(order, order.ConfirmButton);

		Game.Run(1);
		Assert.Equal(bought, Game.Sent("shop.buyHonourProduct").Count);
		Assert.Equal(unlocked, Game.Sent("shop.unlockHonourSlot").Count);
		Close(window);
		Arrange(t => t["resource"]["honour"]["count"] = 20, "resource");
	}

	/// <summary>
	/// Opens the area map from home, once its opening animations have let go of the input.
	/// </summary>
	static AreaMapWindow Map()
	{
		Game.Home();
		AreaMapWindow map = Open<AreaMapWindow>(((UI_EduMainNode)Game.Find<UIPanel>().ui).m_battleButton);
		Assert.True(Game.RunUntil(() => map.GetAreaMapNode().parent.touchable, 60), "map not ready");
		Game.Run(0.5f);
		return map;
	}

	[Fact]
	public void EnergyRunningOutInAreaTwoOffersTheNewbiePackThenTheEnergyPackAndTheUnpaidStoreSellsNeither()
	{
		Game.Home();
		JObject area = null, energy = null, newbie = null;
		Server.Arrange(Me, t =>
		{
			area = (JObject)t["area"].DeepClone();
			energy = (JObject)t["resource"]["energy"].DeepClone();
			newbie = (JObject)t["giftPack"]["1"].DeepClone();
		});
		int now = NTPManger.Instance.time;
		Arrange(t =>
		{
			t["area"]["areaId"] = 2;
			t["resource"]["energy"] = new JObject { ["count"] = 0, ["fullTime"] = now + 40 * 300 };
			t["giftPack"]["1"] = new JObject { ["expireTime"] = 0, ["boughtCount"] = 0, ["popupCount"] = 0 };
		}, "area", "resource", "giftPack");
		// The server keeps the player in area 1, so that its unlock rules open no area-2 system
		// for the other tests sharing this player.
		Server.Arrange(Me, t => t["area"] = area.DeepClone());
		int gems = Count("gem"), sold = Game.Sent("giftPack.sellGiftPack").Count, validated = Game.Sent("pay.iapValidating").Count;
		AreaMapWindow map = Map();
		GButton explore = map.GetAreaMapNode().m_exploreButton;

		// No energy to explore: the newbie pack is started (sold) and offered, for money.
		GiftPackMainWindow newbiePack = Open<GiftPackMainWindow>(explore);
		Assert.Equal(new[] { "[1]" }, Sent("giftPack.sellGiftPack", "giftPackId", sold));
		Assert.Equal("newbie", newbiePack.MainNode.m_node.m_status.selectedPage);
		Assert.True(Game.Tap(newbiePack.MainNode.m_node.m_buyButton));
		Assert.False(newbiePack.MainNode.m_node.m_buyButton.touchable);
		Assert.True(Game.RunUntil(() => newbiePack.MainNode.m_node.m_buyButton.touchable));
		Assert.False(GiftPackDataHandler.Instance.GetGiftPackData(1).IsBought);
		Close(newbiePack);
		// The free-energy offer queued with it comes next.
		Close(Game.Top<FacebookGiftPopupWindow>());

		// A day later the newbie pack has run out: the energy pack is offered instead.
		Arrange(t => t["giftPack"]["1"]["expireTime"] = now - 1, "giftPack");
		EnergyPackageMainWindow energyPack = Open<EnergyPackageMainWindow>(explore);
		Assert.Equal("+30", energyPack.MainNode.m_node.m_countLabel.text);
		Assert.True(Game.Tap(energyPack.MainNode.m_node.m_buyButton));
		Assert.False(energyPack.MainNode.m_node.m_buyButton.touchable);
		Assert.True(Game.RunUntil(() => energyPack.MainNode.m_node.m_buyButton.touchable));
		Game.Run(1);
		Assert.Equal(0, Count("energy"));
		Assert.Equal(gems, Count("gem"));
		Assert.Equal(validated, Game.Sent("pay.iapValidating").Count);
		Close(energyPack);
		Close(Game.Top<FacebookGiftPopupWindow>());

		Close(map);
		Server.Arrange(Me, t => { t["resource"]["energy"] = energy; t["giftPack"]["1"] = newbie; });
		Arrange(t => { }, "area", "resource", "giftPack");
	}

	[Fact]
	public void TheHomeGiftButtonSellsTheRunningRevengePackForGems()
	{
		Game.Home();
		UI_EduMainNode main = (UI_EduMainNode)Game.Find<UIPanel>().ui;
		Arrange(t =>
		{
			t["resource"]["gem"]["count"] = 200;
			t["giftPack"]["2"] = new JObject { ["expireTime"] = NTPManger.Instance.time + 43200, ["boughtCount"] = 0, ["popupCount"] = 0 };
		}, "resource", "giftPack");
		Assert.True(Game.RunUntil(() => main.m_giftPackButton.visible));
		int before = Game.Sent("shop.buyProduct").Count;

		GiftPackMainWindow window = Open<GiftPackMainWindow>(main.m_giftPackButton);
		Assert.Equal("revenge", window.MainNode.m_node.m_status.selectedPage);
		RewardWindow reward = Open<RewardWindow>(window.MainNode.m_node.m_buyButton);

		Assert.Equal(new[] { "502" }, Sent("shop.buyProduct", "productId", before));
		Assert.Equal(170, Count("gem"));
		Assert.True(GiftPackDataHandler.Instance.GetGiftPackData(2).IsBought);
		Close(reward, reward.MainNode.m_node.m_okButton);
		if (window.onStage)
			Close(window);
		Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
	}

	[Fact]
	public void LowOnEnergyTheMapOffersNoAdWhenTheAdServiceHasNone()
	{
		Game.Home();
		JObject energy = null;
		Server.Arrange(Me, t => energy = (JObject)t["resource"]["energy"].DeepClone());
		Arrange(t => t["resource"]["energy"] = new JObject { ["count"] = 3, ["fullTime"] = NTPManger.Instance.time + 27 * 300 }, "resource");
		int before = Game.Sent("resource.finishWatchingAds").Count;
		AreaMapWindow map = Map();

		// The ad request was answered "no ad": the button that would offer one stays away.
		Assert.Equal(AdsStatus.Failed, AdsManager.Instance.status);
		Desc_Ads.UI_AreaAdsButton ads = (Desc_Ads.UI_AreaAdsButton)map.GetAreaMapNode().m_areaAdsNode;
		Assert.True(UnlockSystemDataHandler.Instance.IsSystemUnlocked("ads") && Count("areaAds") > 0);
		Assert.False(ads.visible);
		Assert.False(Game.Tap(ads));
		Game.Run(1);
		Assert.Equal(before, Game.Sent("resource.finishWatchingAds").Count);

		Close(map);
		Server.Arrange(Me, t => t["resource"]["energy"] = energy);
		Arrange(t => { }, "resource");
	}
}
