using System;
using System.Collections.Generic;
using System.Linq;
using AttackUI;
using Desc_EduHeroMonster;
using Desc_EduMain;
using FairyGUI;
using FlightShootUI;
using GamePlay;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Ship dash, flight shoot, in-battle play and pause: from the area map through the
/// battle scene (scene 2) to the end windows (scene 4) and back home. In battle the player's drag
/// is given to the battle's skill box as its touch layer (OperationNode) gives it, in node space.
/// </summary>
public class BattleTests
{
	internal static BattleNode Battle()
	{
		return (BattleNode)GameObject.Find("BattleScene")?.GetComponent<BattleScene>()?.baseNode;
	}

	/// <summary>
	/// A drag from a point of the battle by vector, as the touch layer reports it to its
	/// listener, the skill box: a start with no move, the move, the end (while the layer still has
	/// its listener, which the battle's end takes away).
	/// </summary>
	static void Drag(BattleNode battle, Vector3 vector, Action moving = null)
	{
		OperationNode layer = ((BattleUI)battle.baseUI).skillBox.operationNode;
		Vector3 start = new Vector3(400, 300);
		layer.listener?.operationMoveStart(start, Vector3.zero);
		Game.Run(0.1f);
		layer.listener?.operationMove(start + vector, vector);
		if (moving != null)
		{
			Game.Run(Game.Step);
			moving();
		}
		Game.Run(0.6f);
		layer.listener?.operationMoveEnd();
	}

	/// <summary>
	/// Plays the battle to its end: every second the player's unit is dragged in line with the
	/// first boss (level with it for the hero's shots, onto it for the ship), or with props only
	/// with the first box boss, a prop of the dash. The battle's upload data is kept as the battle
	/// computed it.
	/// </summary>
	static Dictionary<string, object> PlayToTheEnd(bool onto, bool props = false)
	{
		Assert.True(Game.RunUntil(() => Battle()?.getBattleBegin() == true && Battle().unitMgr.getUnits(UnitGroup.Boss).Count > 0), "no battle");
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (Game.Scenes.Last() == 2 && Battle()?.getBattleOver() == false)
		{
			Assert.True(clock.Elapsed.TotalSeconds < 120, "the battle does not end");
			BattleNode battle = Battle();
			Unit player = battle.unitMgr.getUnits(UnitGroup.Hero).Concat(battle.unitMgr.getUnits(UnitGroup.Ship)).FirstOrDefault();
			Unit boss = battle.unitMgr.getUnits(UnitGroup.Boss).FirstOrDefault(b => !props || b is BoxBoss);
			if (player != null && boss != null)
			{
				Vector3 gap = boss.bodyCenter - player.bodyCenter;
				Drag(battle, new Vector3(onto ? gap.x / OtherDataHandler.Instance.xMoveRate : 0, gap.y / OtherDataHandler.Instance.yMoveRate));
			}
			Game.Run(0.5f);
		}
		Assert.True(Game.RunUntil(() => Game.Scenes.Last() == 4, 40), "no game over scene");
		return BattleDataHandler.Instance.battleUploadData;
	}

	/// <summary>
	/// The end window's Home button, once its show-in animation lets it be tapped: the home scene.
	/// Returns the windows the home screen brings up there (its pop-up queue, then the tutorial),
	/// which the test leaves as it finds them.
	/// </summary>
	static List<GObject> GoHome(GButton home)
	{
		Assert.True(Game.RunUntil(() => home.touchable && Game.Tap(home), 30), "no home button");
		Assert.True(Game.RunUntil(() => Game.Scenes.Last() == 1 && Game.Find<EduController>() != null, 30), "not home");
		Game.Run(1);
		return Game.Windows();
	}

	/// <summary>
	/// The player's unit follows the drag: it goes by the drag's vector scaled by the move
	/// sensitivity (OtherDataHandler's move rates, 1.2 by default), here in line with a boss.
	/// </summary>
	static void AssertFollowsTheDrag()
	{
		Assert.True(Game.RunUntil(() => Battle()?.getBattleBegin() == true && Battle().unitMgr.getUnits(UnitGroup.Boss).Count > 0), "no battle");
		BattleNode battle = Battle();
		Unit player = battle.unitMgr.getUnits(UnitGroup.Hero).Concat(battle.unitMgr.getUnits(UnitGroup.Ship)).First();
		Vector3 target = battle.unitMgr.getUnits(UnitGroup.Boss).First().bodyCenter;
		Vector3 from = player.bodyCenter;
		Drag(battle, new Vector3((target.x - from.x) / OtherDataHandler.Instance.xMoveRate, (target.y - from.y) / OtherDataHandler.Instance.yMoveRate));
		Assert.True(Vector3.Distance(player.bodyCenter, target) < 1f, player.bodyCenter + " is not at " + target);
	}

	/// <summary>
	/// Two dashes: left alone, the ship stays in the lane the enemies fly through; steered onto
	/// the props (the box bosses) it scores each one it reaches and reaches more score rewards.
	/// Each score and the score rewards it reaches are the battle's and the end window's, and the
	/// gold comes home.
	/// </summary>
	[Fact]
	public void AnExploreLandingOnTheShipDashRunsTheDashAndTheGoldItCollectsComesHome()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		try
		{
			(int score, int reached) untouched = Dash(false, ref before), steered = Dash(true, ref before);
			Assert.True(steered.reached > untouched.reached, "steered " + steered.score + ", untouched " + untouched.score);
		}
		finally
		{
			Game.Close(before);
		}
	}

	/// <summary>
	/// A dash from the explore's next landing (step 2 of the area's sequence, whose first slot is
	/// the dash), steered onto the props or not touched, to the end window and home: its score and
	/// the number of score rewards it reaches.
	/// </summary>
	static (int score, int reached) Dash(bool steer, ref List<GObject> before)
	{
		Game.Arrange(t =>
		{
			t["area"]["mode"] = new JObject { ["sequenceIndex"] = 2, ["sequenceId"] = 0 };
			t["resource"]["energy"]["count"] = 99;
		}, "resource", "area");
		int gold = ResourceDataHandler.Instance.GetResourceData("gold").Count, enters = Game.Sent("Dash.enter").Count, ends = Game.Sent("Dash.end").Count;
		AreaMapWindow map = Game.OpenMap();
		Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
		Assert.True(Game.RunUntil(() => Game.Top<ShipDashWindow>() != null), "no dash window");
		Assert.True(Game.Tap(Game.Top<ShipDashWindow>().MainNode.m_playButton));
		Assert.True(Game.RunUntil(() => Game.Sent("Dash.enter").Count == enters + 1));

		if (steer)
			PlayToTheEnd(true, true);
		Assert.True(Game.RunUntil(() => Game.Sent("Dash.end").Count == ends + 1), "no Dash.end");
		ReceivedRequest end = Game.Sent("Dash.end").Last();
		Dictionary<string, object> battle = BattleDataHandler.Instance.battleUploadData;
		int score = battle.intValue("score"), dashGold = battle.intValue("gold");
		Assert.Equal(score.ToString(), end.Params["score"]);
		Assert.Equal(dashGold.ToString(), end.Params["gold"]);

		ShipDashGameOverWindow over = null;
		Assert.True(Game.RunUntil(() => (over = Game.Top<ShipDashGameOverWindow>()) != null), "no end window");
		Assert.Equal(score.ToString(), over.MainNode.m_scoreLabel.text);
		// Each score reward of the dash is marked reached as the score reaches it, and the gold
		// collected and the gold of each reward reached come home.
		List<Desc_ShipDash.DashEndProgessItem> tiers = over.ListNode.GetChildren().OfType<Desc_ShipDash.DashEndProgessItem>().ToList();
		Assert.NotEmpty(tiers);
		Assert.All(tiers, tier => Assert.Equal(score >= tier.Config.intValue("param"), tier.IsGet));
		Assert.Equal(gold + dashGold + tiers.Where(tier => tier.IsGet).Sum(tier => tier.Config.listValue("list").Sum(r => r.toDictionary().intValue("count"))), ResourceDataHandler.Instance.GetResourceData("gold").Count);
		before = GoHome(over.MainNode.m_homeButton);
		return (score, tiers.Count(tier => tier.IsGet));
	}

	[Fact]
	public void AFlightShootFromTheAreaMapPlaysItsStageToTheEndWindowWithTheScoreAndBossesKilled()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			int begins = Game.Sent("FlightShoot.begin").Count, ends = Game.Sent("FlightShoot.end").Count;
			FlightShoot(ref area);
			Assert.Equal(begins + 1, Game.Sent("FlightShoot.begin").Count);

			AssertFollowsTheDrag();
			// The hero flies to where a drag sends it and does not jump there: a frame after the
			// move it is still on its way.
			Unit hero = Battle().unitMgr.getUnits(UnitGroup.Hero).First();
			Vector3 early = Vector3.zero;
			Drag(Battle(), new Vector3(-200, 0), () => early = hero.bodyCenter);
			Assert.True(Vector3.Distance(early, hero.bodyCenter) > 1f, "the hero jumped to " + early);
			Dictionary<string, object> battle = PlayToTheEnd(false);
			Assert.Equal(ends + 1, Game.Sent("FlightShoot.end").Count);
			ReceivedRequest end = Game.Sent("FlightShoot.end").Last();
			int score = battle.intValue("score"), kills = battle.intValue("killBossCount");
			Assert.True(score > 0 && kills > 0);
			Assert.Equal(score.ToString(), end.Params["score"]);
			Assert.Equal(kills.ToString(), end.Params["killBossCount"]);

			FlightShootEndWindow over = null;
			Assert.True(Game.RunUntil(() => (over = Game.Top<FlightShootEndWindow>()) != null), "no end window");
			UI_FlightShootEndMainNode node = (UI_FlightShootEndMainNode)over.contentPane;
			Assert.Equal(score.ToString(), node.m_scoreLabel.text);
			// The area's kill rewards for the bosses killed, as the server answered them.
			Assert.NotEmpty(BattleDataHandler.Instance.battleOverData.listValue("rewards"));
			Assert.Equal(BattleDataHandler.Instance.battleOverData.listValue("rewards").Count, node.m_rewardList.numItems);
			before = GoHome(node.m_homeButton);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	/// <summary>
	/// Left alone, the hero kills bosses but catches none of the score they drop: the end window
	/// still plays the progress up to the kill rewards reached and lets the player go home.
	/// </summary>
	[Fact]
	public void AFlightShootThatKillsBossesButScoresNothingEndsOnAWindowThatLetsThePlayerGoHome()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			FlightShoot(ref area);
			Assert.True(Game.RunUntil(() => Game.Scenes.Last() == 4, 120), "no game over scene");
			ReceivedRequest end = Game.Sent("FlightShoot.end").Last();
			Assert.Equal("0", end.Params["score"]);
			Assert.True(int.Parse(end.Params["killBossCount"]) > 0);

			FlightShootEndWindow over = null;
			Assert.True(Game.RunUntil(() => (over = Game.Top<FlightShootEndWindow>()) != null), "no end window");
			UI_FlightShootEndMainNode node = (UI_FlightShootEndMainNode)over.contentPane;
			Assert.NotEqual(0, node.m_rewardList.numItems);
			before = GoHome(node.m_homeButton);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	[Fact]
	public void AFlightShootEndedFromThePauseWindowBeforeABossFallsGivesNoKillReward()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			FlightShoot(ref area);
			BattleSettingWindow pause = Game.Open<BattleSettingWindow>(((BattleUI)Battle().baseUI).controlBtn);
			Assert.True(Game.Tap(((Sensitivity.UI_BattleSettingNode)pause.contentPane).m_endButton));

			FlightShootEndWindow over = null;
			Assert.True(Game.RunUntil(() => (over = Game.Top<FlightShootEndWindow>()) != null), "no end window");
			// Each of the area's kill rewards needs its maxCount of bosses killed: none is reached.
			Assert.Equal("0", Game.Sent("FlightShoot.end").Last().Params["killBossCount"]);
			UI_FlightShootEndMainNode node = (UI_FlightShootEndMainNode)over.contentPane;
			Assert.Equal(0, node.m_rewardList.numItems);
			before = GoHome(node.m_homeButton);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	[Fact]
	public void ThePauseWindowHoldsTheDashUntilResumeAndItsEndButtonEndsItWithTheScoreSoFar()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		Game.Arrange(t =>
		{
			t["area"]["mode"] = new JObject { ["sequenceIndex"] = 2, ["sequenceId"] = 0 };
			t["resource"]["energy"]["count"] = 99;
		}, "resource", "area");
		try
		{
			int ends = Game.Sent("Dash.end").Count;
			AreaMapWindow map = Game.OpenMap();
			Assert.True(Game.Tap(map.GetAreaMapNode().m_exploreButton));
			Assert.True(Game.RunUntil(() => Game.Top<ShipDashWindow>() != null), "no dash window");
			Assert.True(Game.Tap(Game.Top<ShipDashWindow>().MainNode.m_playButton));
			Assert.True(Game.RunUntil(() => Battle()?.getBattleBegin() == true), "no battle");
			BattleUI ui = (BattleUI)Battle().baseUI;

			// While the window is open the dash holds: no score comes.
			BattleSettingWindow pause = Game.Open<BattleSettingWindow>(ui.controlBtn);
			Assert.False(ui.controlBtn.touchable);
			int score = Battle().statMgr.statScoreInt;
			Game.Run(2);
			Assert.Equal(score, Battle().statMgr.statScoreInt);

			// Resume closes the window and the dash goes on.
			Assert.True(Game.Tap(((Sensitivity.UI_BattleSettingNode)pause.contentPane).m_resumeButton));
			Assert.True(Game.RunUntil(() => Game.Top<BattleSettingWindow>() == null && ui.controlBtn.touchable));
			Game.Run(2);
			Assert.True(Battle().statMgr.statScoreInt > score);
			Assert.False(Battle().getBattleOver());

			// End stops the dash at once and uploads what it has scored so far.
			pause = Game.Open<BattleSettingWindow>(ui.controlBtn);
			Assert.True(Game.Tap(((Sensitivity.UI_BattleSettingNode)pause.contentPane).m_endButton));
			Assert.True(Game.RunUntil(() => Game.Sent("Dash.end").Count == ends + 1), "no Dash.end");
			Assert.Equal(BattleDataHandler.Instance.battleUploadData.intValue("score").ToString(), Game.Sent("Dash.end").Last().Params["score"]);
			ShipDashGameOverWindow over = null;
			Assert.True(Game.RunUntil(() => (over = Game.Top<ShipDashGameOverWindow>()) != null), "no end window");
			before = GoHome(over.MainNode.m_homeButton);
		}
		finally
		{
			Game.Close(before);
		}
	}

	[Fact]
	public void WhenTheClientOrTheServerFindsTooLittleEnergyForAFlightShootAnAlertSaysSoAndNoStageOpens()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		Game.Arrange(t =>
		{
			area = (int)t["area"]["areaId"];
			t["area"]["areaId"] = 2;
			t["resource"]["energy"]["count"] = 4;
		}, "area", "resource");
		try
		{
			// The area's flight shoot costs 5 energy: with 4 the window's own check refuses.
			int begins = Game.Sent("FlightShoot.begin").Count;
			AreaMapWindow map = Game.OpenMap();
			Assert.True(Game.Tap(map.GetAreaMapNode().m_friendBoss.m_top));
			Assert.True(Game.RunUntil(() => Game.Top<FlightShootWindow>() != null), "no flight shoot window");
			FlightShootWindow window = Game.Top<FlightShootWindow>();
			AlertWindow alert = Game.Open<AlertWindow>(window.MainNode.m_myChallengeNode.m_openBtn);
			Assert.Equal(begins, Game.Sent("FlightShoot.begin").Count);
			Assert.Equal(Common.LocalizedStringForKey(ServerErrorCode.ENERGY_NOT_ENOUGH.toString()), ((Desc_Base.UI_AlertNode)alert.contentPane).m_contentLabel.text);
			alert.CloseBtnEvent();

			// The client has 99, the server only 2 (spent elsewhere): the server refuses.
			Game.Arrange(t => t["resource"]["energy"]["count"] = 99, "resource");
			Game.Arrange(t => t["resource"]["energy"] = new JObject { ["count"] = 2, ["fullTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400 });
			alert = Game.Open<AlertWindow>(window.MainNode.m_myChallengeNode.m_openBtn);
			Assert.Equal(begins + 1, Game.Sent("FlightShoot.begin").Count);
			Assert.Equal(Common.LocalizedStringForKey(ServerErrorCode.ENERGY_NOT_ENOUGH.toString()), ((Desc_Base.UI_AlertNode)alert.contentPane).m_contentLabel.text);
			Game.Run(2);
			Assert.Null(Game.Top<FlightShootStartWindow>());
			Assert.True(window.MainNode.touchable);
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => { t["area"]["areaId"] = area; t["resource"]["energy"]["count"] = 99; }, "area", "resource");
		}
	}

	/// <summary>
	/// From the map, a flight shoot of the second area (its area id before is kept in area); with a
	/// pet given, the pet (on the server, with its skill 200 + monsterId at level 1) is first put in
	/// team 1 from the start window, as a player does: the team's pet slot, then the pet's card.
	/// Returns the battle once it has begun.
	/// </summary>
	static BattleNode FlightShoot(ref int area, int instanceId = 0, int monsterId = 0)
	{
		int before = 0;
		Game.Arrange(t =>
		{
			before = (int)t["area"]["areaId"];
			t["area"]["areaId"] = 2;
			t["resource"]["energy"]["count"] = 99;
			if (instanceId == 0)
				return;
			JObject pet = JObject.FromObject(new { instanceId, monsterId, level = 1, grade = 1, exp = 0, isNew = false });
			pet["skills"] = new JObject { [(200 + monsterId).ToString()] = JObject.FromObject(new { skillId = 200 + monsterId, level = 1 }) };
			t["monster"]["monsters"][instanceId.ToString()] = pet;
		}, "area", "resource", "monster");
		area = before;
		AreaMapWindow map = Game.OpenMap();
		Assert.True(Game.Tap(map.GetAreaMapNode().m_friendBoss.m_top));
		Assert.True(Game.RunUntil(() => Game.Top<FlightShootWindow>() != null), "no flight shoot window");
		FlightShootStartWindow start = Game.Open<FlightShootStartWindow>(Game.Top<FlightShootWindow>().MainNode.m_myChallengeNode.m_openBtn);
		UI_SquadMainNode squad = ((UI_FlightShootPrepareMainNode)start.contentPane).m_squadNode;
		if (instanceId != 0)
		{
			HeroMonsterComponentWindow pets = Game.Open<HeroMonsterComponentWindow>(squad.m_team1Node.m_monsterNodeInfo);
			GList cards = pets.MainNode.m_heroMainNode.m_listNode;
			HeroMonsterItemNode card = Enumerable.Range(0, cards.numChildren).Select(i => (HeroMonsterItemNode)cards.GetChildAt(i)).First(c => c.MonsterData?.instanceId == instanceId);
			Assert.True(Game.Tap(card.m_normalNode.m_multifunctionButton));
			pets.CloseBtnEvent();
			Assert.True(Game.RunUntil(() => Game.Top<HeroMonsterComponentWindow>() == null));
		}
		Assert.True(Game.Tap(squad.m_goBtn));
		Assert.True(Game.RunUntil(() => Battle()?.getBattleBegin() == true && Battle().unitMgr.hero?.status == HeroStatus.Normal), "no battle");
		return Battle();
	}

	/// <summary>
	/// The pause window's End, then the end window's Home: the home scene (see GoHome).
	/// </summary>
	internal static List<GObject> EndFlightShoot()
	{
		int ends = Game.Sent("FlightShoot.end").Count;
		BattleSettingWindow pause = Game.Open<BattleSettingWindow>(((BattleUI)Battle().baseUI).controlBtn);
		Assert.True(Game.Tap(((Sensitivity.UI_BattleSettingNode)pause.contentPane).m_endButton));
		Assert.True(Game.RunUntil(() => Game.Sent("FlightShoot.end").Count == ends + 1), "no FlightShoot.end");
		FlightShootEndWindow over = null;
		Assert.True(Game.RunUntil(() => (over = Game.Top<FlightShootEndWindow>()) != null), "no end window");
		return GoHome(((UI_FlightShootEndMainNode)over.contentPane).m_homeButton);
	}

	/// <summary>
	/// The shots of the hero's skin weapon skill, counted each frame until the skill is over and
	/// its last shot has left: the hero's shots that are not its weapon's.
	/// </summary>
	static int SkillShots(BattleNode battle, Hero hero)
	{
		HashSet<Unit> shots = new HashSet<Unit>();
		float end = float.MaxValue;
		Assert.True(Game.RunUntil(() =>
		{
			shots.UnionWith(battle.unitMgr.getUnits(UnitGroup.Bullet).Where(u => u is HeroAttackBullet shot && shot.attackInstance != null && shot.attackInstance.bulletData != hero.attackManager.weaponData));
			if (end == float.MaxValue && hero.skillManager.getSkillByTag(CommonDefine.HeroSkinWeapon) == null)
				end = Time.time + 0.5f;
			return Time.time >= end;
		}), "the skill does not end");
		return shots.Count;
	}

	/// <summary>
	/// Frames for that much game time (or, with no time, until the condition holds), keeping the
	/// shots the pet fires in shots: its bullets, looked at each frame.
	/// </summary>
	static bool RunWatching(Monster pet, HashSet<Unit> shots, float seconds, Func<bool> condition = null, double limit = Game.Limit)
	{
		float end = Time.unscaledTime + seconds;
		return Game.RunUntil(() =>
		{
			shots.UnionWith(pet.unitMgr.getUnits(UnitGroup.Bullet).Where(u => u is MonsterSLineBullet shot && shot.sourceUnit == pet));
			return condition == null ? Time.unscaledTime >= end : condition();
		}, limit);
	}

	/// <summary>
	/// The pet the hero carries (team 1's), once it has come.
	/// </summary>
	static Monster Pet(BattleNode battle, int instanceId)
	{
		Monster pet = null;
		Assert.True(Game.RunUntil(() => (pet = (Monster)battle.unitMgr.getUnits(UnitGroup.Monster).FirstOrDefault()) != null && pet.activateStatus == MonsterActivateStatus.Actived), "no pet");
		Assert.Equal(instanceId, battle.unitMgr.hero.data.monsterData.instanceData.instanceId);
		Assert.Equal(battle.unitMgr.hero.data.monsterData.monsterId, pet.monsterData.monsterId);
		return pet;
	}

	/// <summary>
	/// The hero skill button, full at the start, fires the hero's skin weapon: one round of three
	/// shots per charge level, three at full charge, and empties the charge. While it charges
	/// again, a tap does nothing; one level (12 s at skill level 1) then gives one round.
	/// </summary>
	[Fact]
	public void TheHeroSkillButtonFiresARoundOfShotsPerChargeLevelAndDoesNothingWhileItCharges()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			BattleNode battle = FlightShoot(ref area);
			Hero hero = battle.unitMgr.hero;
			HeroSkillBoxSprite button = ((BattleUI)battle.baseUI).skillBox.heroSkillBox;
			Assert.True(Game.RunUntil(() => button.enable), "no hero skill");
			Assert.Equal(3, hero.data.currentEnergyLevel);
			Assert.True(Game.Tap(button));
			Assert.Equal("HeroSkinWeapon" + hero.data.skinId, hero.skillManager.getSkillByTag(CommonDefine.HeroSkinWeapon)?.GetType().Name);
			Assert.Equal(0, hero.data.currentEnergyLevel);
			Assert.Equal(9, SkillShots(battle, hero));

			Assert.False(button.enable);
			float energy = hero.data.currentEnergy;
			Assert.True(Game.Tap(button));
			Assert.Null(hero.skillManager.getSkillByTag(CommonDefine.HeroSkinWeapon));
			Assert.Equal(energy, hero.data.currentEnergy);

			Assert.True(Game.RunUntil(() => hero.data.currentEnergyLevel == 1 && button.enable, 30), "no charge");
			Assert.True(Game.Tap(button));
			Assert.Equal(3, SkillShots(battle, hero));
			before = EndFlightShoot();
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	/// <summary>
	/// Team 1's pet (pet 1, a follow attack) comes once the hero's entrance is over and fires by
	/// itself, with no tap: a shot, and the next only once the skill's 10 s cooldown has run. The
	/// item box shows the skill, takes no taps, and is dimmed while it cools down.
	/// </summary>
	[Fact]
	public void TheTeamsPetComesAfterTheHeroEntranceAndFiresItsFollowAttackByItselfOncePerCooldown()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			BattleNode battle = FlightShoot(ref area, 961, 1);
			Monster pet = Pet(battle, 961);
			ItemBoxSprite box = ((BattleUI)battle.baseUI).skillBox.itemBox;
			Assert.Equal(UnitSkill.FollowAttack, box.effectData.skillName);
			Assert.False(box.opaque);

			HashSet<Unit> shots = new HashSet<Unit>();
			Assert.True(RunWatching(pet, shots, 0, () => shots.Count > 0), "the pet does not fire");
			float first = Time.unscaledTime;
			RunWatching(pet, shots, 1);
			Assert.Single(shots);
			Assert.True(box.effectData.cooldownData.cooldowning && !box.enable);
			Assert.True(RunWatching(pet, shots, 0, () => shots.Count > 1, 30), "the pet fires once");
			Assert.InRange(Time.unscaledTime - first, 10f, 11f);
			before = EndFlightShoot();
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}

	/// <summary>
	/// Pet 2's skill is a prop skill, the item the item box holds: it waits for the player's tap,
	/// which fires its fan of three shots. The box then cools down for 10 s, its bar filling with
	/// the time, and a tap meanwhile fires nothing.
	/// </summary>
	[Fact]
	public void TheItemBoxFiresThePetsPropSkillOnATapAndATapWhileItCoolsDownFiresNothing()
	{
		Game.Home();
		List<GObject> before = Game.Windows();
		int area = 0;
		try
		{
			BattleNode battle = FlightShoot(ref area, 962, 2);
			Monster pet = Pet(battle, 962);
			ItemBoxSprite box = ((BattleUI)battle.baseUI).skillBox.itemBox;
			Assert.True(Game.RunUntil(() => box.enable && box.visible), "no item");
			Assert.Equal(UnitSkill.PropSkill, box.effectData.skillName);
			Assert.True(box.opaque);
			HashSet<Unit> shots = new HashSet<Unit>();
			RunWatching(pet, shots, 2);
			Assert.Empty(shots);

			Assert.True(Game.Tap(box));
			Assert.True(RunWatching(pet, shots, 0, () => shots.Count > 0 && pet.skillManager.getSkillByTag(CommonDefine.MonsterPropSkill) == null), "no shots");
			Assert.Equal(3, shots.Count);
			Assert.False(box.enable);
			RunWatching(pet, shots, 5);
			Assert.InRange(box.m_progressBar.value, 45, 55);
			Assert.True(Game.Tap(box));
			RunWatching(pet, shots, 1);
			Assert.Equal(3, shots.Count);
			before = EndFlightShoot();
		}
		finally
		{
			Game.Close(before);
			Game.Arrange(t => t["area"]["areaId"] = area, "area");
		}
	}
}
