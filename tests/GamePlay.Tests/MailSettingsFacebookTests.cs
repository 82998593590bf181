using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Desc_EduMain;
using Desc_EmailUI;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.NotificationCenter;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail, daily reward, settings, Facebook like, Facebook bind and invite,
/// Facebook share, local notifications, as a player taps them from the home screen. The
/// Facebook stand-in is never logged in: its log-in and its share answer cancelled.
/// </summary>
public class MailSettingsFacebookTests
{
	static SideMainWindow SideMenu()
	{
		return Game.Open<SideMainWindow>(Game.Home().m_sideButton);
	}

	static UI_SideFunctionButton SideButton(SideMainWindow menu, string type)
	{
		GList list = ((SideMainNode)menu.contentPane).m_buttonList;
		return Enumerable.Range(0, list.numChildren).Select(i => (UI_SideFunctionButton)list.GetChildAt(i)).Single(b => b.m_type.selectedPage == type);
	}

	static void CloseSideMenu(SideMainWindow menu)
	{
		Game.Close(menu, ((SideMainNode)menu.contentPane).m_sideButton);
	}

	/// <summary>
	/// A reward of reward.json: its counts by key (e.g. resourceGold).
	/// </summary>
	static Dictionary<string, int> Reward(int rewardId)
	{
		List<object> list = DictionaryConvert.listValue(RewardDataHandler.Instance.GetRewardConfig(rewardId), "list");
		return list.Select(r => (Dictionary<string, object>)r).ToDictionary(r => (string)r["key"], r => Convert.ToInt32(r["count"]));
	}

	static int Sent(string command)
	{
		return Game.Sent(command).Count;
	}

	[Fact]
	public void TheMailBoxClaimsAnAttachmentAndDeletesATextMail()
	{
		SideMainWindow menu = SideMenu();
		Assert.True(SideButton(menu, "email").m_newIcon.visible);
		EmailMainWindow box = Game.Open<EmailMainWindow>(SideButton(menu, "email"));
		UI_EmailContentNode content = ((UI_EmailMainNode)box.contentPane).m_node;
		Func<string, EmailCellItemNode> cell = title => Enumerable.Range(0, content.m_listNode.numChildren).Select(i => (EmailCellItemNode)content.m_listNode.GetChildAt(i)).SingleOrDefault(c => (string)c.EmailData["title"] == title);
		Assert.True(Game.RunUntil(() => cell("Welcome") != null), "no welcome mail");
		int mails = content.m_listNode.numChildren;

		// The welcome mail: its attachment shows, and the button claims it.
		EmailInfoMainWindow mail = Game.Open<EmailInfoMainWindow>(cell("Welcome"));
		UI_EmailInfoItemNode node = ((UI_EmailInfoMainNode)mail.contentPane).m_node;
		Dictionary<string, int> reward = Reward(ListConvert.intValue(DictionaryConvert.listValue(cell("Welcome").EmailData, "rewards"), 0));
		Assert.Equal("reward", node.m_status.selectedPage);
		Assert.Equal(reward.Count, node.m_rewardList.numChildren);
		int gold = Game.Count("gold"), gem = Game.Count("gem");
		RewardWindow got = Game.Open<RewardWindow>(node.m_button);
		Assert.Null(mail.parent);
		Assert.Equal("1", Game.Sent("mail.getMailReward").Last().Params["mailId"]);
		Assert.Equal(gold + reward["resourceGold"], Game.Count("gold"));
		Assert.Equal(gem + reward["resourceGem"], Game.Count("gem"));
		Game.Close(got, got.MainNode.m_node.m_okButton);
		Assert.Null(cell("Welcome"));

		// A text mail: the same button deletes it.
		EmailInfoMainWindow text = Game.Open<EmailInfoMainWindow>(cell("Flight rules"));
		node = ((UI_EmailInfoMainNode)text.contentPane).m_node;
		Assert.Equal("text", node.m_status.selectedPage);
		Game.Close(text, node.m_button);
		Assert.Equal("2", Game.Sent("mail.delMail").Last().Params["mailId"]);
		Assert.Null(cell("Flight rules"));
		Assert.Equal(mails - 2, content.m_listNode.numChildren);
		Assert.Equal(mails == 2, content.m_tipsLabel.visible);

		// Opened again, the box asks the server: a mail past its expireTime is gone.
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Func<int, string, int, JObject> textMail = (mailId, title, expireTime) => JObject.FromObject(new { mailId, isNew = false, title, content = "", mailType = "system", userId = 0, userAvatar = 0, hadVIP = false, time = now, expireTime, rewards = new int[0] });
		Server.ArrangeMails(Game.Me, m => { m["901"] = textMail(901, "Expired", now - 1); m["902"] = textMail(902, "Not yet", now + 3600); m["903"] = textMail(903, "Soon gone", now + 3); });
		Game.Close(box);
		box = Game.Open<EmailMainWindow>(SideButton(menu, "email"));
		content = ((UI_EmailMainNode)box.contentPane).m_node;
		Assert.True(Game.RunUntil(() => cell("Not yet") != null), "no new mail list");
		Assert.Null(cell("Expired"));

		// A mail that expires while it is open: its button says so, and OK closes it and drops it.
		text = Game.Open<EmailInfoMainWindow>(cell("Soon gone"));
		Assert.True(Game.RunUntil(() => Math.Min(NTPManger.Instance.time, DateTimeOffset.UtcNow.ToUnixTimeSeconds()) > now + 3), "the mail did not expire");
		AlertWindow expired = Game.Open<AlertWindow>(((UI_EmailInfoMainNode)text.contentPane).m_node.m_button);
		Assert.Equal(Common.LocalizedStringForKey("已经失效了"), ((Desc_Base.UI_AlertNode)expired.contentPane).m_contentLabel.text);
		Game.Close(expired, expired.ConfirmButton);
		Assert.True(Game.RunUntil(() => text.parent == null), "the mail stays open");
		Assert.True(Game.RunUntil(() => cell("Soon gone") == null), "the expired mail stays in the list");
		Assert.NotNull(cell("Not yet"));

		Game.Close(box);
		CloseSideMenu(menu);
	}

	[Fact]
	public void TheDailyRewardClaimsTodaysRewardOnce()
	{
		Game.Home();
		// The window shows seven days (six day cells and the final prize): with all seven claimed
		// the calendar is done and the side menu has no daily button, until a log-in on a later day.
		Func<bool, JObject> week = status => new JObject(Enumerable.Range(1, 7).Select(day => new JProperty(day.ToString(), new JObject { ["day"] = day, ["status"] = status })));
		Game.Arrange(t => t["dailyReward"] = week(true), "dailyReward");
		SideMainWindow menu = SideMenu();
		Assert.DoesNotContain("daily", ((SideMainNode)menu.contentPane).m_buttonList.GetChildren().Select(b => ((UI_SideFunctionButton)b).m_type.selectedPage));
		CloseSideMenu(menu);
		Game.Arrange(t => t["dailyReward"] = week(false), "dailyReward");

		menu = SideMenu();
		DailyRewardWindow daily = Game.Open<DailyRewardWindow>(SideButton(menu, "daily"));
		DailyReward.UI_DailyRewardNode node = (DailyReward.UI_DailyRewardNode)daily.contentPane;
		int today = DailyDataHandler.Instance.today;
		DailyReward.UI_DayReward cell = (DailyReward.UI_DayReward)node.m_dayRewardList.GetChildAt(today - 1);
		Assert.Equal("wait", cell.m_status.selectedPage);
		Assert.Equal(Common.LocalizedStringForKey("GRAB"), node.m_dailyButton.title);
		int gold = Game.Count("gold"), claims = Sent("user.getDailyReward");

		// Another day only shows its reward, with an OK button; the final prize, a hero piece,
		// shows its hero.
		RewardWindow later = Game.Open<RewardWindow>(node.m_dayRewardList.GetChildAt(today));
		Assert.Equal(Common.LocalizedStringForKey("SURE"), later.MainNode.m_node.m_okButton.title);
		Game.Close(later, later.MainNode.m_node.m_okButton);
		InfoViewMainWindow hero = Game.Open<InfoViewMainWindow>(node.m_finalReward);
		Game.Close(hero);
		Assert.Equal(claims, Sent("user.getDailyReward"));

		// Today's: the button shows it, and its GRAB claims it.
		RewardWindow grab = Game.Open<RewardWindow>(node.m_dailyButton);
		Assert.Equal(Common.LocalizedStringForKey("GRAB"), grab.MainNode.m_node.m_okButton.title);
		Game.Close(grab, grab.MainNode.m_node.m_okButton);
		Assert.True(Game.RunUntil(() => cell.m_status.selectedPage == "rewarded"));
		Assert.Equal(claims + 1, Sent("user.getDailyReward"));
		Assert.Equal(gold + Reward(DictionaryConvert.intValue(DailyDataHandler.Instance.ConfigsData[today.ToString()].toDictionary(), "rewardId"))["resourceGold"], Game.Count("gold"));

		// Claimed: the button now only closes the window.
		Assert.Equal(Common.LocalizedStringForKey("SURE"), node.m_dailyButton.title);
		Game.Close(daily, node.m_dailyButton);
		Assert.Equal(claims + 1, Sent("user.getDailyReward"));

		// Opened again, the claimed day shows claimed and the days after it not yet reachable.
		daily = Game.Open<DailyRewardWindow>(SideButton(menu, "daily"));
		node = (DailyReward.UI_DailyRewardNode)daily.contentPane;
		Assert.Equal("rewarded", ((DailyReward.UI_DayReward)node.m_dayRewardList.GetChildAt(today - 1)).m_status.selectedPage);
		Assert.Equal("notReward", ((DailyReward.UI_DayReward)node.m_dayRewardList.GetChildAt(today)).m_status.selectedPage);
		Game.Close(daily, node.m_dailyButton);
		CloseSideMenu(menu);

		// All seven claimed, the last one yesterday: a log-in today finds the days started over,
		// the calendar with day 1 to claim among the pop-ups, and its GRAB claims it.
		Game.Arrange(t => { t["dailyReward"] = week(true); t["user"]["dailyRewardTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400; });
		int scenes = Game.Scenes.Count;
		GlobalController.Instance.ReloadGame(true);
		Assert.True(Game.RunUntil(() => Game.Scenes.Count == scenes + 2 && Game.Find<EduController>() != null), "not home again");
		daily = null;
		for (int i = 0; i < 8 && (daily = Game.Top<DailyRewardWindow>()) == null; i++)
		{
			Game.Top<PopupWindow>()?.CloseBtnEvent();
			Game.Run(0.5f);
		}
		Assert.NotNull(daily);
		node = (DailyReward.UI_DailyRewardNode)daily.contentPane;
		cell = (DailyReward.UI_DayReward)node.m_dayRewardList.GetChildAt(0);
		Assert.Equal((1, "wait"), (DailyDataHandler.Instance.today, cell.m_status.selectedPage));
		grab = Game.Open<RewardWindow>(node.m_dailyButton);
		Game.Close(grab, grab.MainNode.m_node.m_okButton);
		Assert.True(Game.RunUntil(() => cell.m_status.selectedPage == "rewarded"));
		Assert.Equal(claims + 2, Sent("user.getDailyReward"));
		Game.Close(daily, node.m_dailyButton);
	}

	[Fact]
	public void SettingsAreKeptInTheSaveAndReadBackOnTheNextStart()
	{
		SideMainWindow menu = SideMenu();
		EduSettingWindow window = Game.Open<EduSettingWindow>(SideButton(menu, "setting"));
		Sensitivity.UI_SettingNode node = ((Sensitivity.UI_EduSettingNode)window.contentPane).m_settingNode;
		GObject left = node.m_rightOrLeft.GetChildAt(0), right = node.m_rightOrLeft.GetChildAt(1);
		Assert.Equal("edu", node.m_settingControl.selectedPage);
		Assert.Equal((true, false, "1.3", "1.2"), (((GButton)right).selected, node.m_hitboxToggle.selected, node.m_verText.text, node.m_horiText.text));

		// Left hand, hitbox always shown, X and Y move sensitivity dragged to 1.5 and 2.0.
		Assert.True(Game.Tap(left));
		Assert.True(Game.Tap(node.m_hitboxToggle));
		node.m_verSlider.value = 0.5;
		node.m_verSlider.onChanged.Call();
		node.m_horiSlider.value = 1;
		node.m_horiSlider.onChanged.Call();
		Assert.Equal(("1.5", "2.0"), (node.m_verText.text, node.m_horiText.text));
		Game.Close(window);
		Assert.Equal((false, true, 1.5f, 2f), NextStart());

		// Reset puts back the move rates only; then the hand and the hitbox go back by hand.
		window = Game.Open<EduSettingWindow>(SideButton(menu, "setting"));
		node = ((Sensitivity.UI_EduSettingNode)window.contentPane).m_settingNode;
		right = node.m_rightOrLeft.GetChildAt(1);
		Assert.Equal((false, true, "1.5", "2.0"), (((GButton)right).selected, node.m_hitboxToggle.selected, node.m_verText.text, node.m_horiText.text));
		Assert.True(Game.Tap(node.m_resetButton));
		Assert.Equal((false, true, "1.3", "1.2"), (((GButton)right).selected, node.m_hitboxToggle.selected, node.m_verText.text, node.m_horiText.text));
		Assert.True(Game.Tap(right));
		Assert.True(Game.Tap(node.m_hitboxToggle));
		Game.Close(window);
		Assert.Equal((true, false, 1.3f, 1.2f), NextStart());
		CloseSideMenu(menu);
	}

	/// <summary>
	/// The next start on a copy of the save folder: the game's classes loaded afresh (new
	/// statics), as a new process loads them, and asked what the settings read back from the
	/// save's userDefaults: right hand, hitbox always shown, X and Y move rates.
	/// </summary>
	static (bool, bool, float, float) NextStart()
	{
		AssemblyLoadContext next = new AssemblyLoadContext("next start", true);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Game.CopyData());
		try
		{
			Assembly game = next.LoadFromAssemblyPath(typeof(Common).Assembly.Location);
			Type other = game.GetType("OtherDataHandler");
			object settings = other.BaseType.GetProperty("Instance").GetValue(null);
			return ((bool)game.GetType("Common").GetMethod("getRightHandSwitch").Invoke(null, null), (bool)other.GetProperty("alwaysShowBody").GetValue(settings),
				(float)other.GetProperty("xMoveRate").GetValue(settings), (float)other.GetProperty("yMoveRate").GetValue(settings));
		}
		finally
		{
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Game.DataPath);
			next.Unload();
		}
	}

	[Fact]
	public void LikingTheFacebookPageMakesItsRewardClaimableOnReturn()
	{
		UI_EduMainNode home = Game.Home();
		FacebookLikeMainWindow window = Game.Open<FacebookLikeMainWindow>(home.m_facebookLikeButton);
		Desc_FacebookGift.UI_FacebookLikeItemNode node = ((Desc_FacebookGift.UI_FacebookLikeMainNode)window.contentPane).m_node;
		Desc_Common.UI_InviteButton button = (Desc_Common.UI_InviteButton)node.m_inviteButton;
		Dictionary<string, int> reward = Reward(UserDataHandler.Instance.GetBindFacebookRewardId("facebookLikeRewardId"));
		Assert.Equal("like", button.m_status.selectedPage);
		Assert.Equal(reward.Count, node.m_likeNode.m_bindRewards.numChildren);

		// Like opens the page (in the browser: the game goes to the background) and notes it.
		int changes = Sent("user.changeFacebookLikeRewardStatus"), claims = Sent("user.claimFacebookLikeReward");
		Assert.True(Game.Tap(button));
		Assert.True(Common.BoolFromUserDefaults("LocalSaveFacebookLikeStatus"));
		Game.Run(1);
		Assert.Equal(changes, Sent("user.changeFacebookLikeRewardStatus"));
		EngineHost.Pause(true);
		Game.Run(1);
		EngineHost.Pause(false);
		Assert.True(Game.RunUntil(() => button.m_status.selectedPage == "Claim"));
		Assert.Equal(changes + 1, Sent("user.changeFacebookLikeRewardStatus"));

		int gem = Game.Count("gem");
		RewardWindow got = Game.Open<RewardWindow>(button);
		Assert.Null(window.parent);
		Assert.Equal(claims + 1, Sent("user.claimFacebookLikeReward"));
		Assert.Equal(gem + reward["resourceGem"], Game.Count("gem"));
		Assert.False(home.m_facebookLikeButton.visible);
		Game.Close(got, got.MainNode.m_node.m_okButton);
	}

	[Fact]
	public void BindingFacebookFromTheGiftWindowRunsIntoTheCancelledLogIn()
	{
		FacebookGiftPopupWindow window = Game.Open<FacebookGiftPopupWindow>(Game.Home().m_thirdIdBindButton);
		Desc_FacebookGift.UI_FacebookItemNode node = ((Desc_FacebookGift.UI_FacebookGiftPopupNode)window.contentPane).m_node;
		Desc_Common.UI_InviteButton button = (Desc_Common.UI_InviteButton)node.m_inviteButton;
		Assert.Equal(("bind", "Connect"), (node.m_status.selectedPage, button.m_status.selectedPage));
		Assert.Equal(Reward(UserDataHandler.Instance.GetBindFacebookRewardId("bindFacebookReward")).Count, node.m_bindNode.m_bindRewards.numChildren);

		int clicks = Game.Sent("Statistic.add").Count(r => r.Params["statisticKey"] == "Statistic_ClickFacebookBindButtonCount"), binds = Sent("user.bindThirdId");
		AlertWindow failed = Game.Open<AlertWindow>(button);
		Assert.Equal(Common.LocalizedStringForKey("FaceBook 登录失败"), ((Desc_Base.UI_AlertNode)failed.contentPane).m_contentLabel.text);
		Assert.True(Game.RunUntil(() => clicks + 1 == Game.Sent("Statistic.add").Count(r => r.Params["statisticKey"] == "Statistic_ClickFacebookBindButtonCount")));
		Assert.Equal(binds, Sent("user.bindThirdId"));
		Assert.Equal(("bind", "Connect", true), (node.m_status.selectedPage, button.m_status.selectedPage, button.touchable));

		Game.Close(failed, failed.ConfirmButton);
		Game.Close(window);
	}

	[Fact]
	public void InvitingFromTheGiftWindowShowsTheInviteTiersRunsIntoTheCancelledLogInAndAReachedTierGivesItsReward()
	{
		UI_EduMainNode home = Game.Home();
		// A player who took the bind reward before (bound on another device): the invite page.
		Game.Arrange(t => t["user"]["bindRewardStatus"] = 2, "user");
		FacebookGiftPopupWindow window = Game.Open<FacebookGiftPopupWindow>(home.m_thirdIdBindButton);
		Desc_FacebookGift.UI_FacebookItemNode node = ((Desc_FacebookGift.UI_FacebookGiftPopupNode)window.contentPane).m_node;
		Desc_Common.UI_InviteButton button = (Desc_Common.UI_InviteButton)node.m_inviteButton;
		Assert.Equal(("invite", "Invite"), (node.m_status.selectedPage, button.m_status.selectedPage));
		List<string> tiers = FriendDataHandler.Instance.InviteRewardData.CountReward.Values.Select(v => DictionaryConvert.intValue(v.toDictionary(), "count").ToString()).ToList();
		Assert.Equal(tiers, new[] { node.m_inviteNode.m_scaleLabel1, node.m_inviteNode.m_scaleLabel2, node.m_inviteNode.m_scaleLabel3, node.m_inviteNode.m_scaleLabel4 }.Take(tiers.Count).Select(l => l.text));
		Desc_FacebookGift.ClaimedButton first = (Desc_FacebookGift.ClaimedButton)node.m_inviteNode.m_button1;
		Assert.Equal(("0", "icon", false), (node.m_inviteNode.m_invitCountLabel.text, first.m_status.selectedPage, first.m_claimedButton.touchable));

		// Invite: counted with the scene it was opened from, then the log-in, cancelled.
		Func<string, List<string>> scenes = key => Game.Sent("Statistic.add").Where(r => r.Params["statisticKey"] == key).Select(r => r.Params["param"]).ToList();
		int invites = scenes("inviteFacebookScene").Count, requests = Sent("friend.addRequest");
		AlertWindow failed = Game.Open<AlertWindow>(button);
		Assert.Equal(Common.LocalizedStringForKey("FaceBook 登录失败"), ((Desc_Base.UI_AlertNode)failed.contentPane).m_contentLabel.text);
		Assert.Equal("{\"inviteScene\":\"inviteFriend\"}", scenes("inviteFacebookScene").Skip(invites).Single());
		Assert.Equal("{\"inviteScene\":\"inviteFriend\"}", scenes("Statistic_InviteFriendScene").Last());
		Assert.Equal(requests, Sent("friend.addRequest"));
		Assert.Equal(("invite", true), (node.m_status.selectedPage, button.touchable));

		Game.Close(failed, failed.ConfirmButton);

		// The first tier reached (as the server counts invites): the bar fills up to it, and its
		// claim gives the tier's reward.
		Game.Arrange(t => t["friend"]["inviteReward"][tiers[0]] = new JObject { ["countReward"] = true }, "friend");
		Assert.True(Game.RunUntil(() => first.m_claimedButton.touchable), "the tier can't be claimed");
		Assert.Equal(("1", "button"), (node.m_inviteNode.m_invitCountLabel.text, first.m_status.selectedPage));
		int gems = Game.Count("gem");
		AlertWindow grab = Game.Open<AlertWindow>(first.m_claimedButton);
		Game.Close(grab, grab.ConfirmButton);
		Assert.Equal(tiers[0], Game.Sent("friend.claimInviteReward").Last().Params["count"].Trim('[', ']'));
		Assert.Equal(gems + Reward(DictionaryConvert.intValue(FriendDataHandler.Instance.InviteRewardData.CountReward[tiers[0]].toDictionary(), "rewardId"))["resourceGem"], Game.Count("gem"));
		Assert.True(Game.RunUntil(() => first.m_status.selectedPage == "point"));
		Game.Close(window);
		Game.Arrange(t => t["user"]["bindRewardStatus"] = 0, "user");
	}

	[Fact]
	public void LocalNotificationsAreScheduledAtLogInAndThePushTokenIsBound()
	{
		Game.Home();
		IList<UTNotifications.ScheduledNotification> scheduled = UTNotifications.Manager.Instance.ScheduledNotifications;
		UTNotifications.ScheduledNotification login = scheduled.Single(n => n.id == (int)LocalNotificationId.LocalNotificationNameLogin);
		Assert.Equal(Common.LocalizedStringForKey("LocalNotificationContentLogin"), login.text);
		Assert.InRange((login.triggerTime - DateTime.UtcNow).TotalHours, 23, 24);
		// The free energy reminder: the next reward hour of event.json, within its ten days.
		UTNotifications.ScheduledNotification freeEnergy = scheduled.Single(n => n.id == (int)LocalNotificationId.LocalNotificationNameEventFreeEnergy);
		Assert.InRange((freeEnergy.triggerTime - DateTime.UtcNow).TotalDays, 0, 10);

		ReceivedRequest bind = Game.Sent("user.bindPushToken").First();
		Assert.Equal(CommonConfig.BundleId, bind.Params["bundleId"]);
		Assert.NotEmpty(bind.Params["token"]);
		Assert.True(NotificationDataHandler.Instance.HasRegisterNotification());
	}

	[Fact]
	public void TheEnergyReminderFollowsTheEnergy()
	{
		Game.Home();
		Func<UTNotifications.ScheduledNotification> reminder = () => UTNotifications.Manager.Instance.ScheduledNotifications.SingleOrDefault(n => n.id == (int)LocalNotificationId.LocalNotificationNameEnergyRecover);
		JToken energy = null;

		// Energy spent: the reminder is set for when it is full again.
		Game.Arrange(t => { energy = t["resource"]["energy"].DeepClone(); t["resource"]["energy"]["count"] = 1; t["resource"]["energy"]["fullTime"] = NTPManger.Instance.time + 600; }, "resource");
		Assert.InRange((reminder().triggerTime - DateTime.UtcNow).TotalSeconds, 590, 610);

		// Full again: none.
		Game.Arrange(t => t["resource"]["energy"]["fullTime"] = 0, "resource");
		Assert.Null(reminder());
		Game.Arrange(t => t["resource"]["energy"] = energy, "resource");
	}

	[Fact]
	public void TheEvolvedShipIsScreenshotAndItsShareEndsCancelled()
	{
		// The ship full but for one level of its fourth part; that upgrade evolves it.
		SpaceShipEduNode panel = (SpaceShipEduNode)Game.Home().m_spaceShipNode;
		SpaceShipData data = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();
		string ship = data.SpaceShipId.ToString();
		JToken area = null, parts = null, gold = null;
		Game.Arrange(t =>
		{
			area = t["area"].DeepClone();
			parts = t["spaceShip"]["spaceShips"][ship].DeepClone();
			gold = t["resource"]["gold"].DeepClone();
			foreach (JProperty part in ((JObject)t["spaceShip"]["spaceShips"][ship]["parts"]).Properties())
			{
				part.Value["level"] = data.Parts[part.Name].MaxLevel - (part.Name == "4" ? 1 : 0);
				part.Value["status"] = 0;
				part.Value["claimed"] = part.Name != "4";
			}
			t["resource"]["gold"]["count"] = 10000;
		}, "resource", "spaceShip/spaceShips/" + ship);
		SpaceShipWindow window = Game.Open<SpaceShipWindow>(panel.m_upgradeButton);
		if (Game.Top<SpaceShipRewardPopupWindow>() is SpaceShipRewardPopupWindow rewards)
			Game.Close(rewards, rewards.MainNode.m_rewardNode.m_backButoun);
		RewardWindow shipReward = Game.Open<RewardWindow>(((Desc_SpaceShip.SpaceShipPartNode)window.SpaceShipPartListNode.m_list.GetChildAt(3)).m_costBtn);
		Game.Close(shipReward, shipReward.MainNode.m_node.m_okButton);
		SpaceShipEvolveAnimeWindow evolve = null;
		Assert.True(Game.RunUntil(() => (evolve = Game.Top<SpaceShipEvolveAnimeWindow>()) != null));
		Desc_SpaceShip.SpaceShipEvolveNode node = (Desc_SpaceShip.SpaceShipEvolveNode)evolve.contentPane;
		Assert.True(Game.RunUntil(() => node.m_facebookShareButton.touchable, 60));

		// Share: a screenshot of the screen is saved, then the share (stand-in: cancelled) closes
		// the window with no reward claimed.
		string folder = CommonConfig.GetSaveShareImgUrl();
		string made = null;
		for (string d = folder; !System.IO.Directory.Exists(d); d = System.IO.Path.GetDirectoryName(d))
			made = d;
		string[] before = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder) : new string[0];
		int claims = Sent("spaceShip.claimSpaceShipShareReward");
		FacebookShareWindow share = Game.Open<FacebookShareWindow>(node.m_facebookShareButton);
		Assert.True(Game.Tap(((Desc_FacebookShare.UI_ShareFacebookNode)share.contentPane).m_shareButton));
		Assert.True(Game.RunUntil(() => share.parent == null));
		string[] shot = System.IO.Directory.GetFiles(folder, "Image*.png").Except(before).ToArray();
		Assert.Single(shot);
		if (made != null)
			System.IO.Directory.Delete(made, true);
		else
			System.IO.File.Delete(shot[0]);
		Assert.Equal(claims, Sent("spaceShip.claimSpaceShipShareReward"));
		Assert.Same(evolve, Game.Top<PopupWindow>());

		// On to the new area's map, closed; then the area, the ship and the gold as they were.
		AreaMapWindow map = Game.OpenMap(node.m_sureButton);
		Game.Close(map);
		Game.Arrange(t =>
		{
			t["area"] = area;
			t["spaceShip"]["spaceShips"][ship] = parts;
			t["resource"]["gold"] = gold;
		}, "area", "spaceShip/spaceShips/" + ship, "resource");
		Assert.Equal(ship, SpaceShipDataHandler.Instance.GetCurrentSpaceShipData().SpaceShipId.ToString());
	}
}
