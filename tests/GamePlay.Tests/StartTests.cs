using System.Collections.Generic;
using System.Linq;
using Desc_Base;
using Desc_EduMain;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Log in, opening cutscene, home hub: the start to the home screen as the Player joins
/// it, as a new user and on a second start.
/// </summary>
public class StartTests
{
	[Fact]
	public void AFirstStartRegistersAGuestAndRunsTheLoadingStepsToHome()
	{
		Game.Home();

		string[] steps = { "system.getAccessUrl", "user.register", "checkToken.access", "spaceShip.revengeList", "LeagueRank.getRankInfo", "mail.checkMailBox", "spaceShip.surpriseFriendList", "spaceShip.surpriseRevengeList", "fosterage.getFostering", "fosterage.getFosterageSlot", "friend.recommendFriend" };
		Assert.Equal(steps, Game.WayHome.Select(r => r.Command).Intersect(steps));
		Assert.Equal("Raider", Game.WayHome.Single(r => r.Command == "user.register").Params["name"]);
		Assert.Equal(new[] { 0, 3, 1 }, Game.Scenes.Take(3));
	}

	[Fact]
	public void TheLoginStepWaitsForItsNotification()
	{
		Game.Home();

		// While the login window waits for a tap, the loader waits at its login step: nothing
		// after the server config goes out. UserLoginEndNotification then lets the next steps run.
		Assert.Equal(new[] { "system.getAccessUrl" }, Game.LoginWait.Select(r => r.Command));
		List<string> sent = Game.WayHome.Select(r => r.Command).ToList();
		Assert.True(sent.IndexOf("user.register") < sent.IndexOf("spaceShip.revengeList"));
	}

	[Fact]
	public void ASecondStartLogsInWithTheStoredUserId()
	{
		Game.Home();
		int before = Game.Sent("user.login").Count, registers = Game.Sent("user.register").Count;

		using (Child player = new Child("Player.dll", new[] { "--seconds", "60" }, ("PERSISTENT_DATA_PATH", Game.CopyData())))
			Assert.True(player.WaitFor("[Player] scene 1") >= 0);

		ReceivedRequest login = Game.Sent("user.login").Skip(before).Single();
		Assert.Equal(UserDataHandler.Instance.GetUserId().ToString(), login.Params["userId"]);
		Assert.Equal(registers, Game.Sent("user.register").Count);
	}

	[Fact]
	public void AStoredUserIdTheServerDoesNotKnowMakesTheClientRegisterAgain()
	{
		Game.Home();

		// A server that has never seen the stored user answers GAME_ERR_USER_NOT_FOUND to the
		// login; the client registers a new account, which goes on to the opening cutscene.
		using (Child server = new Child("GameServer.dll", new string[0], ("GAME_SERVER_PORT", "0")))
		{
			string url = server.Lines[server.WaitFor("start the game with GAME_SERVER_URL=")].Split('=')[1];
			using (Child player = new Child("Player.dll", new[] { "--seconds", "60" }, ("GAME_SERVER_URL", url), ("PERSISTENT_DATA_PATH", Game.CopyData())))
				Assert.True(player.WaitFor("[Player] scene 3") >= 0);
			Assert.InRange(server.WaitFor("HTTP user.login"), 0, server.WaitFor("HTTP user.register"));
		}
	}

	[Fact]
	public void TheCutscenePlaysOpenCGJsonAndItsSaveSendsFinishOpenCGAndLoadsHome()
	{
		Game.Home();

		JObject script = JObject.Parse(((TextAsset)Resources.Load("Config/openCG")).text)["config"] as JObject;
		List<string> start = script["start"]["play"].Select(l => Common.LocalizedStringForKey((string)l["text"])).ToList();
		List<string> undo = script["undo"]["play"].Select(l => Common.LocalizedStringForKey((string)l["text"])).ToList();
		List<string> lines = Game.CutsceneLines;
		Assert.Equal(start, lines.Take(start.Count));
		Assert.NotEmpty(lines.Skip(start.Count).SkipLast(1));
		Assert.All(lines.Skip(start.Count).SkipLast(1), line => Assert.Contains(line, undo));
		Assert.Equal(Common.LocalizedStringForKey((string)script["save"]["play"][0]["text"]), lines.Last());

		List<ReceivedRequest> sent = Game.WayHome;
		ReceivedRequest finish = sent.Single(r => r.Command == "user.finishOpenCG");
		Assert.Equal("{\"finishOpenCG\":true}", finish.Params["data"]);
		Assert.Equal(new[] { "{\"sceneId\":2}", "{\"sceneId\":3}", "{\"sceneId\":4}", "{\"sceneId\":5}" }, sent.Where(r => r.Command == "Statistic.add").Select(r => r.Params["param"]));
		Assert.True(sent.IndexOf(finish) > sent.FindIndex(r => r.Command == "Statistic.add" && r.Params["param"] == "{\"sceneId\":4}"));
		Assert.Equal(new[] { 3, 1 }, Game.Scenes.Skip(1).Take(2));
		Assert.True(CustomizeDataHandler.Instance.GetFinishOpenCG());
	}

	[Fact]
	public void TheHomeScreenShowsTheUsersResources()
	{
		MainTopUI top = (MainTopUI)Game.Home().m_topUI;
		foreach (string key in new[] { "energy", "gold", "gem" })
		{
			int count = ResourceDataHandler.Instance.GetResourceData(key).Count;
			Assert.True(count > 0);
			Assert.StartsWith(count.ToString(), ((ResourceUI)top.m_resource.m_resource.GetChild(key)).m_resourceNode.m_title.text);
		}
	}

	[Fact]
	public void ThePopupQueueShowsANewUsersPopupsOneAfterAnother()
	{
		Game.Home();

		// On the way home, the first on top until its close button was tapped, then the next.
		Assert.Equal(new[] { nameof(FriendRequestWindow), nameof(DailyRewardWindow) }, Game.StartPopups.Take(2));
	}

	[Fact]
	public void TheTimerSendsCheckResourceWhenEnergyHasRegenerated()
	{
		Game.Home();
		int before = Game.Sent("resource.checkResource").Count;
		Game.Run(11);
		Assert.Equal(before, Game.Sent("resource.checkResource").Count);

		// Energy spent a while ago: one below its limit, and full again by now.
		ResourceData energy = ResourceDataHandler.Instance.GetResourceData("energy");
		int full = energy.Count;
		ResourceDataHandler.Instance.SetResource(new Dictionary<string, object> { { "energy", new Dictionary<string, object> { { "count", energy.Limit - 1 }, { "fullTime", NTPManger.Instance.time - 1 } } } });

		Assert.True(Game.RunUntil(() => Game.Sent("resource.checkResource").Count > before));
		Assert.True(Game.RunUntil(() => ResourceDataHandler.Instance.GetResourceData("energy").Count == full));
	}
}
