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
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Shop and in-app purchase, honour shop, gift and energy packs, rewarded ads: from
/// the home screen's top bar and gift button, and from the area map when energy runs out. The
/// billing stand-in answers unpaid unless a test sets it paid, and the ads stand-in has no ad.
/// </summary>
public class ShopTests
{
	static MainTopUI TopBar()
	{
		// Going through Game.Home() each time means every test starts from the home screen's top
		// bar.
		return (MainTopUI)Game.Home().m_topUI;
	}

	static ShopCellNode2 Cell(GList list, Func<ShopCellNode2, bool> match)
	{
		// First throws if no cell matches, so a product missing from the list fails the test here;
		// a child that is not a ShopCellNode2 throws on the cast.
		return Enumerable.Range(0, list.numChildren).Select(i => (ShopCellNode2)list.GetChildAt(i)).First(match);
	}

	/// <summary>
	/// The values of one parameter in the requests sent since the first from.
	/// </summary>
	static List<string> Sent(string command, string key, int from)
	{
		// from is a count read before the action, so only newer requests count: with three
		// buyProduct requests already sent, from is 3 and only the fourth onward are returned.
		// Parameter values are strings, so expected arrays hold strings.
		return Game.Sent(command).Skip(from).Select(r => r.Params[key]).ToList();
	}

	[Fact]
	public void TheTopBarShopSellsThePremiumChestForGemsAndShowsItsRewards()
	{
		MainTopUI top = TopBar();
		// With 200 gems the chest is affordable; 120 left afterwards means it cost 80.
		Game.Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
		int before = Game.Sent("shop.buyProduct").Count;

		OnlyShopWindow shop = Game.Open<OnlyShopWindow>(top.m_shopButton);
		// A shop opened from the top bar hides its own shop button.
		Assert.False(shop.TopView.m_shopButton.visible);
		OnlyShopNode node = (OnlyShopNode)((UI_OnlyShopPopupNode)shop.contentPane).m_shop;
		Assert.True(Game.Tap(node.m_tab2));
		// A purchase for gems goes straight to the reward window, with no store prompt.
		RewardWindow reward = Game.Open<RewardWindow>(Cell(node.m_list, c => c.ProductData.ProductId == (int)ShopProductID.PREMIUM_CHEST).m_purchaseButton);

		Assert.Equal(new[] { "301" }, Sent("shop.buyProduct", "productId", before));
		Assert.Equal(3, reward.MainNode.RewardConfigs.Count);
		Assert.Equal(120, Game.Count("gem"));
		Game.Close(reward, reward.MainNode.m_node.m_okButton);
		Game.Close(shop);
	}

	[Fact]
	public void ShortOfGemsTheShopOffersAGemPackThatTheUnpaidStoreDoesNotGrant()
	{
		MainTopUI top = TopBar();
		Game.Arrange(t => t["resource"]["gem"]["count"] = 5, "resource");
		// Both counts are read first, so the end of the test can show that no request of either
		// kind was sent.
		int bought = Game.Sent("shop.buyProduct").Count, validated = Game.Sent("pay.iapValidating").Count;

		// The gem counter's + opens the shop on its resources tab.
		OnlyShopWindow shop = Game.Open<OnlyShopWindow>(((ResourceUI)top.m_resource.m_resource.GetChild("gem")).m_resourceNode.m_addBtn);
		OnlyShopNode node = (OnlyShopNode)((UI_OnlyShopPopupNode)shop.contentPane).m_shop;
		IAPAlertWindow offer = Game.Open<IAPAlertWindow>(Cell(node.m_list, c => c.ProductData.ProductId == 102).m_purchaseButton);
		UI_IAPAlertNode prompt = (UI_IAPAlertNode)offer.contentPane;
		Assert.Equal("$0.99", prompt.m_okButton.title);
		Assert.Contains("$0.99", prompt.m_contentLabel.text);

		// The store answers unpaid (cancelled): the prompt stays, ready again, and nothing is granted.
		Assert.True(Game.Tap(prompt.m_okButton));
		// The button stays untouchable while the store is asked and becomes touchable again once
		// the unpaid answer arrives.
		Assert.False(prompt.m_okButton.touchable);
		Assert.True(Game.RunUntil(() => prompt.m_okButton.touchable));
		Game.Close(offer, prompt.m_cancelButton);

		// The gem pack bought from its own cell goes the same way.
		ShopCellNode2 pack = Cell(node.m_list, c => c.ProductData.ProductId == 101);
		// The "iap" page marks a cell sold for real money rather than for gems.
		Assert.Equal("iap", pack.m_purchaseButton.m_status.selectedPage);
		Assert.True(Game.Tap(pack.m_purchaseButton));
		Assert.False(pack.m_purchaseButton.touchable);
		Assert.True(Game.RunUntil(() => pack.m_purchaseButton.touchable));
		// A further second gives any late reply time to arrive before the test asserts that
		// nothing was granted.
		Game.Run(1);

		Assert.Equal(5, Game.Count("gem"));
		Assert.Equal(bought, Game.Sent("shop.buyProduct").Count);
		Assert.Equal(validated, Game.Sent("pay.iapValidating").Count);
		Game.Close(shop);
		// Puts the gems back to 200 for the other tests sharing the player.
		Game.Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
	}

	[Fact]
	public void PaidTheStoreSellsTheGemPackAndTheNewbiePackThatTheServerChecksAndGrants()
	{
		UI_EduMainNode main = Game.Home();
		JObject resource = null, giftPack = null;
		// A snapshot taken with no paths, so nothing is pushed to the client.
		Game.Arrange(t => { resource = (JObject)t["resource"].DeepClone(); giftPack = (JObject)t["giftPack"].DeepClone(); });
		Game.Arrange(t =>
		{
			t["resource"]["gem"]["count"] = 5;
			// Newbie pack 1 is running for a day while packs 2 and 3 are expired, so the home gift
			// button offers the newbie pack.
			t["giftPack"]["1"] = new JObject { ["expireTime"] = NTPManger.Instance.time + 86400, ["boughtCount"] = 0, ["popupCount"] = 1 };
			t["giftPack"]["2"]["expireTime"] = 0;
			t["giftPack"]["3"]["expireTime"] = 0;
		}, "resource", "giftPack");
		int validated = Game.Sent("pay.iapValidating").Count, energy = Game.Count("energy");
		// This overlay is visible while a purchase request is in flight.
		UI_HttpLoading overlay = GlobalController.Instance.HttpLoadNode;
		// The finally block turns the paid store off again even when an assertion fails, so later
		// tests get the unpaid answer.
		StandInStore.SetPaid(true);
		try
		{
			// The gem pack from its cell: the server checks the store's receipt and grants the gems.
			OnlyShopWindow shop = Game.Open<OnlyShopWindow>(((ResourceUI)TopBar().m_resource.m_resource.GetChild("gem")).m_resourceNode.m_addBtn);
			GList list = ((OnlyShopNode)((UI_OnlyShopPopupNode)shop.contentPane).m_shop).m_list;
			Assert.True(Game.Tap(Cell(list, c => c.ProductData.ProductId == 101).m_purchaseButton));
			Assert.True(overlay.visible);
			Assert.True(Game.RunUntil(() => !overlay.visible && Cell(list, c => c.ProductData.ProductId == 101).m_purchaseButton.touchable));
			// 5 + 100: the gem pack grants 100 gems.
			Assert.Equal(105, Game.Count("gem"));
			Game.Close(shop);

			// The newbie pack from the home gift button: its gems and energy, and it counts as bought.
			Assert.True(Game.RunUntil(() => main.m_giftPackButton.visible));
			GiftPackMainWindow window = Game.Open<GiftPackMainWindow>(main.m_giftPackButton);
			Assert.Equal("newbie", window.MainNode.m_node.m_status.selectedPage);
			Assert.True(Game.Tap(window.MainNode.m_node.m_buyButton));
			Assert.True(overlay.visible);
			Assert.True(Game.RunUntil(() => !overlay.visible && GiftPackDataHandler.Instance.GetGiftPackData(1).IsBought));
			// 105 + 200 = 305, and the same pack adds 50 energy.
			Assert.Equal(305, Game.Count("gem"));
			Assert.Equal(energy + 50, Game.Count("energy"));
			// One validation per purchase, in order: the gem pack, then the newbie pack.
			Assert.Equal(new[] { "101", "501" }, Sent("pay.iapValidating", "productId", validated));
			// Nothing is left pending once the server has confirmed each receipt.
			Assert.Empty(StandInStore.PendingPurchases);
			// The gift window may already have closed itself after the purchase.
			if (window.onStage)
				Game.Close(window);

			// The server takes a receipt once, and none that the stand-in store did not sign.
			Dictionary<string, string> sent = Game.Sent("pay.iapValidating").Last().Params;
			// Sent straight to the server with Game.Call, not through the client: the genuine
			// receipt a second time, and a copy with its transaction id replaced. Both must come
			// back with status 1 and an empty changeObject.
			foreach (string receipt in new[] { sent["receiptData"], sent["receiptData"].Replace(sent["transactionId"], "forged") })
			{
				JObject reply = Game.Call(Game.Me, "pay.iapValidating", ("productId", "501"), ("transactionId", "forged"), ("receiptData", receipt));
				Assert.Equal(1, (int)reply["data"]["status"]);
				Assert.Empty((JObject)reply["data"]["changeObject"]);
			}
		}
		finally
		{
			StandInStore.SetPaid(false);
		}
		Game.Arrange(t => { t["resource"] = resource; t["giftPack"] = giftPack; });
		// An empty change naming the paths, so that the restored parts reach the client too.
		Game.Arrange(t => { }, "resource", "giftPack");
	}

	/// <summary>
	/// Opens the honour shop from the top bar with honour, gems and two open market slots.
	/// </summary>
	static HonourShopWindow HonourShop(int honour)
	{
		// Opening the window sends shop.getHonourSelling; the wait for that request and a further
		// half second let the list fill before slots are looked up.
		MainTopUI top = TopBar();
		Game.Arrange(t =>
		{
			t["resource"]["honour"]["count"] = honour;
			t["resource"]["gem"]["count"] = 200;
			t["shop"]["shopSlotsCount"] = 2;
		}, "resource", "shop");
		int before = Game.Sent("shop.getHonourSelling").Count;
		HonourShopWindow window = Game.Open<HonourShopWindow>(top.m_honourShopButton);
		Assert.True(Game.RunUntil(() => Game.Sent("shop.getHonourSelling").Count > before));
		Game.Run(0.5f);
		return window;
	}

	static ShopCellNode2 Slot(HonourShopWindow window, int slot)
	{
		// Locked slots are cells too, so slots 3 and 4 can be found before they are unlocked.
		return Cell(((HonourShopNode)window.MainNode.m_shop).m_list, c => c.ShopSlotData.slotId == slot);
	}

	[Fact]
	public void TheHonourShopUnlocksAThirdSlotAndSellsItsTimedItemForHonour()
	{
		HonourShopWindow window = HonourShop(20);
		Assert.True(window.TopView.m_resource.m_resource.GetChild("honour").visible);
		// With two slots open, slots 1 and 2 sell 201 and 202.
		Assert.Equal(new[] { 201, 202 }, new[] { 1, 2 }.Select(s => Slot(window, s).ShopSlotData.productId));
		Assert.Equal("slotLock", Slot(window, 3).m_status.selectedPage);
		int before = Game.Sent("shop.unlockHonourSlot").Count, bought = Game.Sent("shop.buyHonourProduct").Count;

		Assert.True(Game.Tap(Slot(window, 3).m_purchaseButton));
		Assert.True(Game.RunUntil(() => Slot(window, 3).m_status.selectedPage == "buy"));
		Assert.Equal(new[] { "3" }, Sent("shop.unlockHonourSlot", "slot", before));
		// Unlocking slot 3 cost 60 gems: 200 to 140.
		Assert.Equal(140, Game.Count("gem"));

		Assert.True(Game.Tap(Slot(window, 3).m_purchaseButton));
		Assert.True(Game.RunUntil(() => Slot(window, 3).m_purchaseButton.m_status.selectedPage == "bought"));
		Assert.Equal(new[] { "203" }, Sent("shop.buyHonourProduct", "productId", bought));
		// 20 honour down to 10: the item cost 10.
		Assert.Equal(10, Game.Count("honour"));

		// The timed item bought is running: its button shows how long it has left.
		ShopRefreshWindow running = Game.Open<ShopRefreshWindow>(Slot(window, 3).m_purchaseButton);
		UI_ShopRefreshNode refresh = (UI_ShopRefreshNode)running.contentPane;
		Assert.Equal(Common.LocalizedStringForKey("Speed Stimulant"), refresh.m_titleLabel.text);
		// The time label is filled in after the window opens, hence the wait.
		Assert.True(Game.RunUntil(() => refresh.m_timeLabel.text.Length > 0));
		Game.Close(running);
		Game.Close(window);
	}

	[Fact]
	public void TheHonourShopRefusesAPurchaseShortOfHonourAndASlotOutOfTurn()
	{
		HonourShopWindow window = HonourShop(0);
		int bought = Game.Sent("shop.buyHonourProduct").Count, unlocked = Game.Sent("shop.unlockHonourSlot").Count;

		// With no honour the client refuses by itself; the request count checked below shows that
		// nothing reached the server.
		AlertWindow shortage = Game.Open<AlertWindow>(Slot(window, 1).m_purchaseButton);
		Assert.Equal(Common.LocalizedStringForKey(ServerErrorCode.HONOUR_NOT_ENOUGH.ToString()), ((UI_AlertNode)shortage.contentPane).m_contentLabel.text);
		Game.Close(shortage, shortage.ConfirmButton);

		// Slot 4 while slot 3 is still locked: the slots must be unlocked in turn.
		AlertWindow order = Game.Open<AlertWindow>(Slot(window, 4).m_purchaseButton);
		Assert.Equal(Common.LocalizedStringForKey("需要解锁上一个槽位"), ((UI_AlertNode)order.contentPane).m_contentLabel.text);
		Game.Close(order, order.ConfirmButton);

		// One second for any late request before the counts are compared.
		Game.Run(1);
		Assert.Equal(bought, Game.Sent("shop.buyHonourProduct").Count);
		Assert.Equal(unlocked, Game.Sent("shop.unlockHonourSlot").Count);
		Game.Close(window);
		// Back to 20 honour.
		Game.Arrange(t => t["resource"]["honour"]["count"] = 20, "resource");
	}

	[Fact]
	public void EnergyRunningOutInAreaTwoOffersTheNewbiePackThenTheEnergyPackAndTheUnpaidStoreSellsNeither()
	{
		Game.Home();
		JObject area = null, energy = null, newbie = null;
		Game.Arrange(t =>
		{
			// Snapshots taken with no paths, so nothing changes on the client.
			area = (JObject)t["area"].DeepClone();
			energy = (JObject)t["resource"]["energy"].DeepClone();
			newbie = (JObject)t["giftPack"]["1"].DeepClone();
		});
		int now = NTPManger.Instance.time;
		Game.Arrange(t =>
		{
			t["area"]["areaId"] = 2;
			// No energy and a full time in the future, so exploring is refused.
			t["resource"]["energy"] = new JObject { ["count"] = 0, ["fullTime"] = now + 40 * 300 };
			// Newbie pack not yet started: no expiry and never shown.
			t["giftPack"]["1"] = new JObject { ["expireTime"] = 0, ["boughtCount"] = 0, ["popupCount"] = 0 };
		}, "area", "resource", "giftPack");
		// The server keeps the player in area 1, so that its unlock rules open no area-2 system
		// for the other tests sharing this player.
		Game.Arrange(t => t["area"] = area.DeepClone());
		int gems = Game.Count("gem"), sold = Game.Sent("giftPack.sellGiftPack").Count, validated = Game.Sent("pay.iapValidating").Count;
		AreaMapWindow map = Game.OpenMap();
		GButton explore = map.GetAreaMapNode().m_exploreButton;

		// No energy to explore: the newbie pack is started (sold) and offered, for money.
		GiftPackMainWindow newbiePack = Game.Open<GiftPackMainWindow>(explore);
		// The id is sent as a list in string form.
		Assert.Equal(new[] { "[1]" }, Sent("giftPack.sellGiftPack", "giftPackId", sold));
		Assert.Equal("newbie", newbiePack.MainNode.m_node.m_status.selectedPage);
		Assert.True(Game.Tap(newbiePack.MainNode.m_node.m_buyButton));
		Assert.False(newbiePack.MainNode.m_node.m_buyButton.touchable);
		Assert.True(Game.RunUntil(() => newbiePack.MainNode.m_node.m_buyButton.touchable));
		// The unpaid store leaves the pack unbought.
		Assert.False(GiftPackDataHandler.Instance.GetGiftPackData(1).IsBought);
		Game.Close(newbiePack);
		// The free-energy offer queued with it comes next.
		Game.Close(Game.Top<FacebookGiftPopupWindow>());

		// A day later the newbie pack has run out: the energy pack is offered instead.
		Game.Arrange(t => t["giftPack"]["1"]["expireTime"] = now - 1, "giftPack");
		// With the newbie pack expired, the same explore button offers the energy pack.
		EnergyPackageMainWindow energyPack = Game.Open<EnergyPackageMainWindow>(explore);
		Assert.Equal("+30", energyPack.MainNode.m_node.m_countLabel.text);
		Assert.True(Game.Tap(energyPack.MainNode.m_node.m_buyButton));
		Assert.False(energyPack.MainNode.m_node.m_buyButton.touchable);
		Assert.True(Game.RunUntil(() => energyPack.MainNode.m_node.m_buyButton.touchable));
		Game.Run(1);
		// Nothing granted: energy stays 0, gems unchanged and no receipt sent for validation.
		Assert.Equal(0, Game.Count("energy"));
		Assert.Equal(gems, Game.Count("gem"));
		Assert.Equal(validated, Game.Sent("pay.iapValidating").Count);
		Game.Close(energyPack);
		// The free-energy offer queued behind the energy pack.
		Game.Close(Game.Top<FacebookGiftPopupWindow>());

		Game.Close(map);
		// The area is not written again here because the server already holds area 1; naming
		// "area" below brings area 1 back to the client.
		Game.Arrange(t => { t["resource"]["energy"] = energy; t["giftPack"]["1"] = newbie; });
		Game.Arrange(t => { }, "area", "resource", "giftPack");
	}

	[Fact]
	public void TheHomeGiftButtonSellsTheRunningRevengePackForGems()
	{
		UI_EduMainNode main = Game.Home();
		Game.Arrange(t =>
		{
			t["resource"]["gem"]["count"] = 200;
			// Revenge pack 2 runs for twelve more hours.
			t["giftPack"]["2"] = new JObject { ["expireTime"] = NTPManger.Instance.time + 43200, ["boughtCount"] = 0, ["popupCount"] = 0 };
			// The super revenge pack that a raid may have started stays out of this offer.
			t["giftPack"]["3"]["expireTime"] = 0;
		}, "resource", "giftPack");
		Assert.True(Game.RunUntil(() => main.m_giftPackButton.visible));
		int before = Game.Sent("shop.buyProduct").Count;

		GiftPackMainWindow window = Game.Open<GiftPackMainWindow>(main.m_giftPackButton);
		Assert.Equal("revenge", window.MainNode.m_node.m_status.selectedPage);
		RewardWindow reward = Game.Open<RewardWindow>(window.MainNode.m_node.m_buyButton);

		// The revenge pack is bought with gems through shop.buyProduct, not through the store: 200
		// to 170, so it cost 30.
		Assert.Equal(new[] { "502" }, Sent("shop.buyProduct", "productId", before));
		Assert.Equal(170, Game.Count("gem"));
		Assert.True(GiftPackDataHandler.Instance.GetGiftPackData(2).IsBought);
		Game.Close(reward, reward.MainNode.m_node.m_okButton);
		// The window may already have closed itself after the purchase.
		if (window.onStage)
			Game.Close(window);
		Game.Arrange(t => t["resource"]["gem"]["count"] = 200, "resource");
	}

	[Fact]
	public void LowOnEnergyTheMapOffersNoAdWhenTheAdServiceHasNone()
	{
		Game.Home();
		JObject energy = null;
		Game.Arrange(t => energy = (JObject)t["resource"]["energy"].DeepClone());
		// Three energy and a full time in the future: not full, so the map asks the ad service for
		// an ad.
		Game.Arrange(t => t["resource"]["energy"] = new JObject { ["count"] = 3, ["fullTime"] = NTPManger.Instance.time + 27 * 300 }, "resource");
		int before = Game.Sent("resource.finishWatchingAds").Count;
		AreaMapWindow map = Game.OpenMap();

		// The ad request was answered "no ad": the button that would offer one stays away.
		Assert.Equal(AdsStatus.Failed, AdsManager.Instance.status);
		Desc_Ads.UI_AreaAdsButton ads = (Desc_Ads.UI_AreaAdsButton)map.GetAreaMapNode().m_areaAdsNode;
		// The ads system is unlocked and ad views are left, so only the missing ad keeps the
		// button hidden.
		Assert.True(UnlockSystemDataHandler.Instance.IsSystemUnlocked("ads") && Game.Count("areaAds") > 0);
		Assert.False(ads.visible);
		// Tap returns false on a hidden button.
		Assert.False(Game.Tap(ads));
		Game.Run(1);
		Assert.Equal(before, Game.Sent("resource.finishWatchingAds").Count);

		Game.Close(map);
		Game.Arrange(t => t["resource"]["energy"] = energy);
		// An empty change naming "resource", so the restored energy reaches the client.
		Game.Arrange(t => { }, "resource");
	}
}
