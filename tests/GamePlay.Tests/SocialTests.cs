using System;
using System.Collections.Generic;
using System.Linq;
using Desc_EduMain;
using Desc_Fosterage;
using Desc_Friend;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Friends and honour, free energy for friend requests, visit and fosterage, rank.
/// The other players are registered over HTTP, as the game registers, and act through the same
/// protocol. A sub-tab of the friend window is shown by a tap on its tab button.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// The requests this client sent for a command.
	/// </summary>
	static List<ReceivedRequest> Sent(string command)
	{
		return Game.Sent(command).Where(r => r.Transport == "WS").ToList();
	}

	/// <summary>
	/// Runs a job in area 2 (as after the first ship is done), where the free energy and rank
	/// buttons are, with one flight shoot played there; the player's area and count are put back
	/// after.
	/// </summary>
	static void InArea2(Action job)
	{
		int area = 0, played = 0;
		Game.Arrange(t =>
		{
			area = (int)t["area"]["areaId"];
			played = (int?)t["battle"]["flightShoot"]["areaBattleCount"] ?? 0;
			t["area"]["areaId"] = 2;
			t["battle"]["flightShoot"]["areaBattleCount"] = Math.Max(played, 1);
		}, "area", "battle", "unlockSystem");
		try
		{
			job();
		}
		finally
		{
			Game.Arrange(t =>
			{
				t["area"]["areaId"] = area;
				t["battle"]["flightShoot"]["areaBattleCount"] = played;
			}, "area", "battle", "unlockSystem");
		}
	}

	/// <summary>
	/// The friend window's friend tab, after a tap on the button of a sub-tab has shown its page.
	/// </summary>
	static FriendNode SubTab(FriendWindow window, Func<FriendNode, GButton> button, string page)
	{
		FriendNode friends = (FriendNode)((UI_FriendPopupNode)window.contentPane).m_friendNode;
		Assert.True(Game.Tap(button(friends)));
		Assert.Equal(page, friends.m_tab.selectedPage);
		return friends;
	}

	/// <summary>
	/// On the friend window's add tab: searches the name and asks that player to be a friend.
	/// </summary>
	static void SearchAndAsk(FriendWindow window, string name, int userId)
	{
		FriendNode friends = (FriendNode)((UI_FriendPopupNode)window.contentPane).m_friendNode;
		Assert.Equal(FriendWindow.FriendWindowFriendTabAdd, friends.m_tab.selectedPage);
		FriendAddNode add = (FriendAddNode)friends.m_friendAddNode;
		((Desc_Common.UI_SearchNode)add.m_searchNode).m_inputLabel.text = name;
		Assert.True(Game.Tap(add.m_inviteButton));
		FriendSearchNode search = (FriendSearchNode)add.m_searchContainer.GetChild("node");
		Assert.True(Game.RunUntil(() => search.m_recommendList.numChildren == 1 && ((FriendSearchCellNode)search.m_recommendList.GetChildAt(0)).FriendData.UserId == userId));
		Assert.Equal(name, Sent("friend.getUser").Last().Params["key"]);
		FriendSearchCellNode cell = (FriendSearchCellNode)search.m_recommendList.GetChildAt(0);
		Assert.Equal(name, cell.m_nameLabel.text);

		Assert.True(Game.Tap(cell.m_requestButton));
		Assert.True(Game.Tap(Game.Top<AlertWindow>().ConfirmButton));
		Assert.True(Game.RunUntil(() => search.m_requestList.GetChildren().Any(c => ((FriendSearchCellNode)c).FriendData?.UserId == userId)));
		Assert.Equal(userId.ToString(), Sent("friend.addFriend").Last().Params["friendId"]);
	}

	static string AlertText()
	{
		return ((Desc_Base.UI_AlertNode)Game.Top<AlertWindow>().contentPane).m_contentLabel.text;
	}

	/// <summary>
	/// The friend window's row of a friend, once the list shows it.
	/// </summary>
	static FriendListCellNode FriendRow(FriendWindow window, int userId)
	{
		FriendListNode list = (FriendListNode)((FriendNode)((UI_FriendPopupNode)window.contentPane).m_friendNode).m_friendListNode;
		FriendListCellNode row = null;
		Assert.True(Game.RunUntil(() => (row = list.m_list.m_list.GetChildren().Cast<FriendListCellNode>().FirstOrDefault(r => r.FriendData.UserId == userId)) != null));
		return row;
	}

	/// <summary>
	/// The row of a player's request on the friend window's request tab, once it has come (the
	/// server pushes it after the reply to the client's next request).
	/// </summary>
	static Desc_Friend.FriendRequestCellNode Request(FriendWindow window, int userId)
	{
		FriendNode friends = SubTab(window, f => f.m_friendRequestButton, FriendWindow.FriendWindowFriendTabRequest);
		GList list = ((FriendRequestNode)friends.m_friendRequestNode).m_list.m_list;
		Desc_Friend.FriendRequestCellNode request = null;
		Assert.True(Game.RunUntil(() => (request = list.GetChildren().Cast<Desc_Friend.FriendRequestCellNode>().FirstOrDefault(r => r.FriendData.UserId == userId)) != null));
		return request;
	}

	[Fact]
	public void APlayerFoundBySearchIsAskedToBeAFriendOnceAndTheAcceptanceArrivesByPush()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		try
		{
			FriendWindow window = Game.Open<FriendWindow>(home.m_friendButton);
			SubTab(window, f => f.m_friendAddButton, FriendWindow.FriendWindowFriendTabAdd);
			SearchAndAsk(window, name, mate);
			Assert.Equal(Common.LocalizedStringForKey("申请发送成功"), AlertText());
			Game.Close(before.Append(window).ToList());

			// Asked once, the player is not asked again: a second tap only says so.
			int asked = Sent("friend.addFriend").Count;
			FriendSearchNode search = (FriendSearchNode)((FriendAddNode)((FriendNode)((UI_FriendPopupNode)window.contentPane).m_friendNode).m_friendAddNode).m_searchContainer.GetChild("node");
			Assert.True(Game.Tap(((FriendSearchCellNode)search.m_recommendList.GetChildAt(0)).m_requestButton));
			Assert.Equal("YOU HAVE ALREADY ASKED THIS PLAYER.", AlertText());
			Game.Run(1);
			Assert.Equal(asked, Sent("friend.addFriend").Count);

			// The player accepts: the server tells this client (a push), whose friend list shows
			// the new friend at once.
			Game.Close(before.Append(window).ToList());
			Assert.Equal(0, (int)Game.Call(mate, "friend.confirmFriend", ("friendId", Game.Me), ("agree", 1))["ret"]);
			SubTab(window, f => f.m_friendListTabButton, FriendWindow.FriendWindowFriendTabList);
			Assert.Contains(name, ((Desc_Common.UI_UserHeadInfoNode)FriendRow(window, mate).m_headInfo).m_nameLabel.text);
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void ARequestAcceptedMakesAFriendWhoIsGivenHonourAndGivesHonour()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		Assert.Equal(0, (int)Game.Call(mate, "friend.addFriend", ("friendId", Game.Me))["ret"]);
		try
		{
			FriendWindow window = Game.Open<FriendWindow>(home.m_friendButton);
			Desc_Friend.FriendRequestCellNode request = Request(window, mate);
			Assert.True(Game.RunUntil(() => request.m_nameLabel.text == name));
			// The friends' teams are fetched at most every half minute; another test may have fetched them.
			BattlePrepareDataHandler.Instance.FriendTeamRequestTime = 0;
			Assert.True(Game.Tap(request.m_confirmButton));
			FriendListCellNode row = FriendRow(window, mate);
			ReceivedRequest confirm = Sent("friend.confirmFriend").Last();
			Assert.Equal((mate.ToString(), "1"), (confirm.Params["friendId"], confirm.Params["agree"]));
			Assert.True(Game.RunUntil(() => Game.Top<AlertWindow>() != null));
			Assert.Equal("MATE ADDED!", AlertText());
			// The new friend, who has lent no team, lends the first hero.
			Assert.True(Game.RunUntil(() => (BattlePrepareDataHandler.Instance.GetFriendTeamDataList(mate)?["hero"] as EduHeroData)?.heroId == 1));

			// Give honour to the new friend.
			Assert.Equal("YES", row.m_canDonate.selectedPage);
			Assert.True(Game.Tap(row.m_donateButton));
			Assert.True(Game.RunUntil(() => FriendRow(window, mate).m_canDonate.selectedPage == "NO"));
			Assert.Equal("[" + mate + "]", Sent("resource.handselHonour").Last().Params["friendId"]);

			// The friend gives honour back; the window opened again shows it to collect.
			Assert.Equal(0, (int)Game.Call(mate, "resource.handselHonour", ("friendId", new[] { Game.Me }))["ret"]);
			Game.Close(before);
			window = Game.Open<FriendWindow>(home.m_friendButton);
			Assert.True(Game.RunUntil(() => FriendRow(window, mate).m_canAccept.selectedPage == "YES"));
			int honour = ResourceDataHandler.Instance.GetResourceData("honour").Count;
			int gift = int.Parse(FriendRow(window, mate).m_claimButton.m_n7.text.TrimStart('+'));
			Game.Open<RewardWindow>(FriendRow(window, mate).m_claimButton);
			Assert.Equal("[" + mate + "]", Sent("resource.acceptHonour").Last().Params["friendId"]);
			Assert.Equal(honour + gift, ResourceDataHandler.Instance.GetResourceData("honour").Count);
			Assert.Equal("NO", FriendRow(window, mate).m_canAccept.selectedPage);
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void AVisitedPlayerIsAcceptedAndAMonsterIsFosteredInTheirBase()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		// The team the mate uses, as the game sends it: hero 1 and pet 1 in the first of three.
		Game.Call(mate, "lendTeam.setUsingTeam", ("usingTeam", "[{\"heroId\":1,\"instanceId\":1},{\"heroId\":0,\"instanceId\":0},{\"heroId\":0,\"instanceId\":0}]"));
		Assert.Equal(0, (int)Game.Call(mate, "friend.addFriend", ("friendId", Game.Me))["ret"]);
		try
		{
			// The player who asked is visited from the avatar in the request list.
			FriendWindow friends = Game.Open<FriendWindow>(home.m_friendButton);
			FosterageWindow visit = Game.Open<FosterageWindow>(Request(friends, mate).m_avatar);
			FosterageNode fosterage = (FosterageNode)visit.MainNode.m_visitNode.m_fosterageNode;
			Assert.True(Game.RunUntil(() => fosterage.m_list.numChildren > 0));
			Assert.Equal(mate.ToString(), Sent("user.visit").Last().Params["playerId"]);
			Assert.Equal(name, ((PlayerInfoNode)visit.MainNode.m_visitNode.m_playerInfoNode).m_nameLabel.text);
			BattleTeamInfoNode team = (BattleTeamInfoNode)visit.MainNode.m_visitNode.m_battleTeamInfoNode;
			Assert.Equal((1, 1), (((TeamNode)team.m_team1).HeroData?.heroId, ((TeamNode)team.m_team1).MonsterData?.instanceId));
			Assert.Null(((TeamNode)team.m_team2).HeroData);
			Assert.Equal("ACCEPT", visit.MainNode.m_addButton.text);

			Assert.True(Game.Tap(visit.MainNode.m_addButton));
			Assert.True(Game.RunUntil(() => !visit.MainNode.m_addButton.visible));
			Assert.Equal(mate.ToString(), Sent("friend.confirmFriend").Last().Params["friendId"]);
			Game.Close(before.Append(friends).Append(visit).ToList());

			// The friend's empty slot takes a monster that is in no team.
			FosterageMonsterNode Foster()
			{
				FosterageCellNode slot = (FosterageCellNode)fosterage.m_list.GetChildAt(0);
				Assert.Equal("add", slot.m_status.selectedPage);
				FosterageSelectWindow select = Game.Open<FosterageSelectWindow>(slot);
				FosterageMonsterNode chosen = ((UI_FosterageSelectPopupNode)select.contentPane).m_list.GetChildren().Cast<FosterageMonsterNode>()
					.First(m => BattlePrepareDataHandler.Instance.CheckInAllModelTeam("monsters", m.InstanceData.instanceId) == -1);
				Assert.True(Game.Tap(chosen));
				Assert.Equal("selected", chosen.m_status.selectedPage);
				Assert.True(Game.Tap(((UI_FosterageSelectPopupNode)select.contentPane).m_confirmButton));
				Assert.True(Game.RunUntil(() => ((FosterageCellNode)fosterage.m_list.GetChildAt(0)).m_status.selectedPage == "recall"));
				return chosen;
			}
			FosterageMonsterNode monster = Foster();
			ReceivedRequest foster = Sent("fosterage.fosterMonster").Last();
			Assert.Equal((mate.ToString(), monster.InstanceData.instanceId.ToString(), "1"), (foster.Params["friendId"], foster.Params["instanceId"], foster.Params["slot"]));
			Assert.True(FosterageDataHandler.Instance.IsFosteredMonster(monster.InstanceData.instanceId));

			// Called home again: the fostering ends and its result is shown.
			Assert.True(Game.Tap(((FosterageCellNode)fosterage.m_list.GetChildAt(0)).m_recallButton));
			Assert.True(Game.RunUntil(() => ((FosterageCellNode)fosterage.m_list.GetChildAt(0)).m_status.selectedPage == "add"));
			Assert.Equal((mate.ToString(), "1"), (Sent("fosterage.removeMonster").Last().Params["friendId"], Sent("fosterage.removeMonster").Last().Params["slot"]));
			Assert.False(FosterageDataHandler.Instance.IsFosteredMonster(monster.InstanceData.instanceId));
			Assert.Equal(1, ((UI_FosterOverPopupNode)Game.Top<FosterageOverWindow>().contentPane).m_list.numChildren);
			Game.Close(before.Append(friends).Append(visit).ToList());

			// Fostered again and called home from another device: back in the game after a
			// re-login, the fostering over is shown.
			int instanceId = Foster().InstanceData.instanceId;
			Assert.Equal(0, (int)Game.Call(Game.Me, "fosterage.removeMonster", ("friendId", mate), ("slot", 1))["ret"]);
			int scenes = Game.Scenes.Count;
			GlobalController.Instance.ReloadGame(true);
			Assert.True(Game.RunUntil(() => Game.Scenes.Count == scenes + 2 && Game.Find<EduController>() != null), "not home again");
			// It comes after the pop-ups the game brings up before it, closed as a player closes them.
			FosterageOverWindow over = null;
			for (int i = 0; i < 8 && (over = Game.Top<FosterageOverWindow>()) == null; i++)
			{
				Game.Top<PopupWindow>()?.CloseBtnEvent();
				Game.Run(0.5f);
			}
			Assert.NotNull(over);
			Assert.Equal(new[] { instanceId }, ((UI_FosterOverPopupNode)over.contentPane).m_list.GetChildren().Select(c => ((FosterOverCellNode)c).Data.InstanceId));
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void TheRankBoardShowsTheLeagueByScoreAndThePlayersOwnEntry()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		Game.Call(mate, "FlightShoot.begin");
		Assert.Equal(0, (int)Game.Call(mate, "FlightShoot.end", ("score", 900000 + mate), ("killBossCount", 0), ("battleTeam", "{}"))["ret"]);
		InArea2(() =>
		{
			try
			{
				Assert.Equal("hadRankButton", home.m_bottomButtonStatus.selectedPage);
				// The rank button's badge shows only for a rank above the one seen.
				Assert.Equal(RankDataHandler.Instance.NewRank > RankDataHandler.Instance.OldRank ? "YES" : "NO", ((Desc_Common.UI_EduFunctionButton)home.m_rankButton).m_hasMessage.selectedPage);
				// The board is fetched at most every five minutes; another test may have fetched it.
				RankDataHandler.Instance.ClearCacheTime();
				Assert.True(Game.Tap(home.m_rankButton));
				RankWindow window = null;
				Assert.True(Game.RunUntil(() => (window = Game.Top<RankWindow>()) != null && window.MainNode.m_listNode.m_list.numChildren > 1));
				ReceivedRequest board = Sent("LeagueRank.getRankInfo").Last();
				Assert.Equal(("0", "199"), (board.Params["start"], board.Params["end"]));

				// The best score is first, shown as the first place.
				Desc_Rank.RankCellNode first = (Desc_Rank.RankCellNode)window.MainNode.m_listNode.m_list.GetChildAt(0);
				Assert.Equal((name, (900000 + mate).ToString()), (first.m_nameLabel.text, first.m_cupNode.m_title.text));
				Assert.Equal(("top", "1"), (first.m_status.selectedPage, ((Desc_Icon.UI_MatchRankIcon)first.m_rankIcon).m_order.selectedPage));

				// The player's own entry has the place of the player's row on the board.
				List<Desc_Rank.RankCellNode> rows = window.MainNode.m_listNode.m_list.GetChildren().Cast<Desc_Rank.RankCellNode>().ToList();
				int place = rows.FindIndex(r => r.RankData.userId == Game.Me) + 1;
				Assert.True(place > 1);
				Desc_Rank.RankMyCellNode mine = (Desc_Rank.RankMyCellNode)window.MainNode.m_myCellNode;
				Assert.Equal(UserDataHandler.Instance.GetUserName(), mine.m_nameLabel.text);
				Assert.Equal(rows[place - 1].m_cupNode.m_title.text, mine.m_cupNode.m_title.text);
				if (place > 3)
					Assert.Equal(("rank", place.ToString()), (mine.m_rankIcon.m_status.selectedPage, mine.m_rankIcon.m_rankLabel.text));
				else
					Assert.Equal(("rankTop", place.ToString()), (mine.m_rankIcon.m_status.selectedPage, ((Desc_Icon.UI_MatchRankIcon)mine.m_rankIcon.m_rankIcon).m_order.selectedPage));
			}
			finally
			{
				Game.Close(before);
			}
		});
	}

	[Fact]
	public void FreeEnergyForFriendRequestsSentIsClaimedToTheMailbox()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		InArea2(() =>
		{
			try
			{
				// Four requests sent before: the next one reaches the first tier (five requests).
				Game.Arrange(t => t["friend"]["pendingCount"] = Math.Max((int)t["friend"]["pendingCount"], 4), "friend");
				AddFriendRewardMainWindow window = Game.Open<AddFriendRewardMainWindow>(home.m_freeEnergyButton);
				Desc_AddFriendReward.UI_AddFriendNode node = ((Desc_AddFriendReward.UI_AddFriendRewardMain)window.contentPane).m_node;

				// The first tier (five requests), tapped before it is reached, claims nothing.
				Desc_AddFriendReward.GrabRewardStatus tier = (Desc_AddFriendReward.GrabRewardStatus)node.m_reward05;
				Assert.Equal(5, DictionaryConvert.intValue(tier.Config, "count"));
				Assert.Equal("unReach", tier.m_status.selectedPage);
				int claims = Sent("friend.claimPendingReward").Count;
				Assert.True(Game.Tap(tier.m_grabReward));
				Game.Run(0.5f);
				Assert.Equal(claims, Sent("friend.claimPendingReward").Count);

				// "Send now" opens the friend window on its add tab.
				FriendWindow friends = Game.Open<FriendWindow>(node.m_sendNowButton);
				SearchAndAsk(friends, name, mate);
				Game.Close(before.Append(window).ToList());

				// Reached now, the tier can be grabbed.
				Assert.True(Game.RunUntil(() => tier.m_status.selectedPage == "canGrabed"));
				Assert.True(Game.Tap(tier.m_grabReward));
				Assert.True(Game.RunUntil(() => Game.Top<AlertWindow>() != null));
				Assert.Equal("[5]", Sent("friend.claimPendingReward").Last().Params["count"]);
				Assert.Equal("hadGrabed", tier.m_status.selectedPage);
				Assert.Contains(((JObject)Game.Call(Game.Me, "mail.checkMailBox")["data"]).Properties(), m => m.Value["rewards"].ToString(Newtonsoft.Json.Formatting.None) == "[902]");
			}
			finally
			{
				Game.Close(before);
			}
		});
	}

	[Fact]
	public void ARefusedRequestIsDropped()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		Assert.Equal(0, (int)Game.Call(mate, "friend.addFriend", ("friendId", Game.Me))["ret"]);
		try
		{
			FriendWindow window = Game.Open<FriendWindow>(home.m_friendButton);
			FriendRequestNode requests = (FriendRequestNode)((FriendNode)((UI_FriendPopupNode)window.contentPane).m_friendNode).m_friendRequestNode;
			Desc_Friend.FriendRequestCellNode request = Request(window, mate);
			Assert.True(Game.Tap(request.m_refuseButton));
			Assert.True(Game.Tap(Game.Top<AlertWindow>().ConfirmButton));
			Assert.True(Game.RunUntil(() => FriendDataHandler.Instance.GetRequestById(mate) == null));
			ReceivedRequest refuse = Sent("friend.confirmFriend").Last();
			Assert.Equal((mate.ToString(), "0"), (refuse.Params["friendId"], refuse.Params["agree"]));
			Assert.DoesNotContain(requests.m_list.m_list.GetChildren(), r => ((Desc_Friend.FriendRequestCellNode)r).FriendData.UserId == mate);
			Assert.Null(FriendDataHandler.Instance.GetFriendById(mate));
			Assert.Equal("REQUEST REFUSED.", AlertText());
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void AnEmptySlotOfAPlayerNotAFriendOffersToAskThemFirst()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int mate = Game.Register("Mate", out string name);
		try
		{
			// The player found by search is visited from the avatar in the results.
			FriendWindow window = Game.Open<FriendWindow>(home.m_friendButton);
			FriendNode friends = SubTab(window, f => f.m_friendAddButton, FriendWindow.FriendWindowFriendTabAdd);
			FriendAddNode add = (FriendAddNode)friends.m_friendAddNode;
			((Desc_Common.UI_SearchNode)add.m_searchNode).m_inputLabel.text = name;
			Assert.True(Game.Tap(add.m_inviteButton));
			FriendSearchNode search = (FriendSearchNode)add.m_searchContainer.GetChild("node");
			Assert.True(Game.RunUntil(() => search.m_recommendList.numChildren == 1 && ((FriendSearchCellNode)search.m_recommendList.GetChildAt(0)).FriendData.UserId == mate));
			FosterageWindow visit = Game.Open<FosterageWindow>(((FriendSearchCellNode)search.m_recommendList.GetChildAt(0)).m_avatar);
			FosterageNode fosterage = (FosterageNode)visit.MainNode.m_visitNode.m_fosterageNode;
			Assert.True(Game.RunUntil(() => fosterage.m_list.numChildren > 0));
			Assert.Equal("ADD MATE", visit.MainNode.m_addButton.text);

			int statistics = Sent("Statistic.add").Count;
			Assert.True(Game.Tap(fosterage.m_list.GetChildAt(0)));
			AlertWindow offer = Game.Top<AlertWindow>();
			Assert.Equal("ADD MATE", offer.ConfirmButton.text);
			Assert.True(Game.Tap(offer.ConfirmButton));
			Assert.True(Game.RunUntil(() => visit.MainNode.m_addButton.text == "SIGNALING..."));
			Assert.Equal(mate.ToString(), Sent("friend.addFriend").Last().Params["friendId"]);
			Assert.Equal("{\"addFriendScene\":\"fosterage\"}", Sent("Statistic.add").Skip(statistics).Single().Params["param"]);
			Assert.Null(Game.Top<FosterageSelectWindow>());
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void AnotherFosterageSlotCostsGemsAndIsRefusedWithoutThem()
	{
		UI_EduMainNode home = Game.Home();
		List<GObject> before = Game.Windows();
		int gems = ResourceDataHandler.Instance.GetResourceData("gem").Count;
		InArea2(() =>
		{
			try
			{
				// The player's own base, from the player's own avatar on the rank board.
				RankWindow rank = Game.Open<RankWindow>(home.m_rankButton);
				Desc_Rank.RankMyCellNode entry = (Desc_Rank.RankMyCellNode)rank.MainNode.m_myCellNode;
				Assert.True(Game.RunUntil(() => entry.RankData != null), "no board");
				FosterageWindow mine = Game.Open<FosterageWindow>(entry.m_avatar);
				Assert.Equal(Game.Me, mine.UserId);
				FosterageNode fosterage = (FosterageNode)mine.MainNode.m_visitNode.m_fosterageNode;
				FosterageCellNode locked = null;
				Assert.True(Game.RunUntil(() => (locked = fosterage.m_list.GetChildren().Cast<FosterageCellNode>().FirstOrDefault(c => c.Status == "locked")) != null));
				int slot = fosterage.m_list.GetChildIndex(locked);

				Game.Arrange(t => t["resource"]["gem"]["count"] = 49, "resource");
				Assert.True(Game.Tap(locked.m_unlockButton));
				Assert.True(Game.RunUntil(() => Game.Top<AlertWindow>() != null));
				Assert.Equal(Common.LocalizedStringForKey(ServerErrorCode.GEM_NOT_ENOUGH.ToString()), AlertText());
				Assert.Equal("2", Sent("fosterage.expandSlot").Last().Params["type"]);
				Assert.Equal("locked", ((FosterageCellNode)fosterage.m_list.GetChildAt(slot)).Status);
				Game.Close(before.Append(rank).Append(mine).ToList());

				Game.Arrange(t => t["resource"]["gem"]["count"] = 50, "resource");
				Assert.True(Game.Tap(((FosterageCellNode)fosterage.m_list.GetChildAt(slot)).m_unlockButton));
				Assert.True(Game.RunUntil(() => ((FosterageCellNode)fosterage.m_list.GetChildAt(slot)).Status == "unlocked"));
				Assert.Equal(0, ResourceDataHandler.Instance.GetResourceData("gem").Count);
			}
			finally
			{
				Game.Close(before);
				Game.Arrange(t => t["resource"]["gem"]["count"] = gems, "resource");
			}
		});
	}
}
