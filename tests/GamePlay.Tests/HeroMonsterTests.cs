/*
 * Drives the game client through its hero and pet screens as xUnit tests, one scenario per test.
 * Each test first rewrites the server's tables with Game.Arrange and names the paths the client
 * must fetch again. It then taps widgets, waits with Game.RunUntil and reads Game.Sent to check
 * the requests that went out. Every test runs inside FromHome, so windows it leaves open are
 * closed even when an assertion throws. Card, Cell and Tip find list entries and tip text. Hero
 * and Pet build the JSON records put into the tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desc_EduHeroMonster;
using Desc_EduMain;
using FairyGUI;
using GameServer;
using Newtonsoft.Json.Linq;
using QuavoLin.NotificationCenter;
using Xunit;

/// <summary>
/// Teams, hero upgrade, pet upgrade, eggs and shard packs, pet archive and
/// info cards: from the home team row through HeroMonsterComponentWindow and what it opens. Each
/// test arranges the heroes, pets and resources it needs in the server's tables and has the
/// client fetch them with the game's resync command.
/// </summary>
public class HeroMonsterTests
{
	/// <summary>
	/// A hero's record, with its skill (hero.json: skill heroId * 10 + 1) at level 1.
	/// </summary>
	static JObject Hero(int heroId, int level, int grade, bool unlock = true)
	{
		// JObject.FromObject uses the anonymous type's property names as the JSON keys, so the
		// record has heroId, level, grade, exp (always 0) and unlock.
		JObject hero = JObject.FromObject(new { heroId, level, grade, exp = 0, unlock });
		// The skills object is keyed by the skill id as a string. For heroId 2 the key and skillId
		// are both 21.
		hero["skills"] = new JObject { [(heroId * 10 + 1).ToString()] = JObject.FromObject(new { skillId = heroId * 10 + 1, level = 1 }) };
		return hero;
	}

	/// <summary>
	/// A pet's record, with its skill (monster.json: skill 200 + monsterId) at level 1.
	/// </summary>
	static JObject Pet(int instanceId, int monsterId, int level, int grade)
	{
		// The record starts with exp 0 and isNew false. Callers store it under the same number as
		// instanceId, for example "911" for instance 911.
		JObject pet = JObject.FromObject(new { instanceId, monsterId, level, grade, exp = 0, isNew = false });
		// The skill key is 200 + monsterId as a string, so a pet of kind 1 gets skill "201" at
		// level 1.
		pet["skills"] = new JObject { [(200 + monsterId).ToString()] = JObject.FromObject(new { skillId = 200 + monsterId, level = 1 }) };
		return pet;
	}

	static int Gold
	{
		// This reads the client's cached count, not the server's, so it shows only what the client
		// was last told.
		get { return ResourceDataHandler.Instance.GetResourceCount("gold"); }
	}

	/// <summary>
	/// From the home screen: the job with the home team row, then every window it left open is
	/// closed, top first.
	/// </summary>
	static void FromHome(Action<BattleTeamNode> job)
	{
		UI_EduMainNode home = Game.Home();
		// The windows open before the job are captured so that only the ones the job opened are
		// closed afterwards.
		List<GObject> before = Game.Windows();
		try
		{
			job((BattleTeamNode)home.m_battleTeamNode);
		}
		finally
		{
			// This runs in finally, so a failed assertion still leaves the home screen on top for
			// the next test.
			Game.Close(before);
		}
	}

	static HeroMonsterItemNode Card(HeroMonsterComponentWindow window, Func<HeroMonsterItemNode, bool> match)
	{
		GList list = window.MainNode.m_heroMainNode.m_listNode;
		// First throws when no card matches, so a hero or pet missing from the list fails the test
		// here.
		return Enumerable.Range(0, list.numChildren).Select(i => (HeroMonsterItemNode)list.GetChildAt(i)).First(match);
	}

	static GObject Cell(GList list, int instanceId)
	{
		// Each cell's data is a dictionary whose "instanceId" entry is unboxed with an (int) cast.
		// The cast throws unless the boxed value is an int.
		return Enumerable.Range(0, list.numChildren).Select(i => list.GetChildAt(i)).First(c => (int)((Dictionary<string, object>)c.data)["instanceId"] == instanceId);
	}

	/// <summary>
	/// The text of the last tip shown on a node.
	/// </summary>
	static string Tip(GComponent node)
	{
		// Last throws if the node has no ShowInformationNode child, so a test that expects a tip
		// fails when none was shown.
		return Enumerable.Range(0, node.numChildren).Select(i => node.GetChildAt(i)).OfType<Desc_Base.ShowInformationNode>().Last().m_text.text;
	}

	static JArray UsingTeam()
	{
		// The team layout comes from the usingTeam parameter of the most recent
		// lendTeam.setUsingTeam request. Each array slot is one team with heroId and instanceId,
		// and 0 means empty.
		return JArray.Parse(Game.Sent("lendTeam.setUsingTeam").Last().Params["usingTeam"]);
	}

	// ---------------------------------------------------------------- teams

	[Fact]
	public void TheSecondTeamTakesTheHeroAndPetThePlayerChooses()
	{
		FromHome(teams =>
		{
			// Hero 2 joins the heroes (the game places a new hero in a free team) and pet 905 is
			// in no team.
			Game.Arrange(t => { t["hero"]["heros"]["2"] = Hero(2, 1, 1); t["monster"]["monsters"]["905"] = Pet(905, 1, 1, 1); },
				"hero/heros/2", "monster/monsters/905");
			// These ids are read before the team window opens, so the swap can be checked against
			// the earlier layout.
			int first = (int)UsingTeam()[0]["heroId"], second = (int)UsingTeam()[1]["heroId"], firstPet = (int)UsingTeam()[0]["instanceId"];
			Assert.NotEqual(0, second);

			Desc_Icon.UnitTeamIconNode team2 = (Desc_Icon.UnitTeamIconNode)teams.m_teams.m_team2;
			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(team2.m_hero);
			// This baseline makes the wait below accept only a lendTeam.set request sent after the
			// tap.
			int sets = Game.Sent("lendTeam.set").Count;
			Assert.True(Game.Tap(Card(window, c => c.HeroData?.heroId == first).m_normalNode.m_multifunctionButton));
			Assert.True(Game.RunUntil(() => Game.Sent("lendTeam.set").Count > sets && (int)UsingTeam()[1]["heroId"] == first));
			// The hero in team 1 moves to team 2, team 2's hero to team 1.
			Assert.Equal(second, (int)UsingTeam()[0]["heroId"]);
			// The latest lendTeam.set request carries the id of team 2's previous hero, the one
			// now in team 1.
			Assert.Equal(second.ToString(), Game.Sent("lendTeam.set").Last().Params["heroId"]);

			// The pet slot of team 2's top node switches the list to pets for that team.
			Assert.True(Game.Tap(((HeroMonsterTeamComponent)window.MainNode.m_topUI.m_teamNode2).m_monsterNode));
			Assert.True(Game.Tap(Card(window, c => c.MonsterData?.instanceId == 905).m_normalNode.m_multifunctionButton));
			Assert.True(Game.RunUntil(() => (int)UsingTeam()[1]["instanceId"] == 905));
			// Pet 905 came from no team, so team 1 keeps its pet and nothing is swapped back.
			Assert.Equal(firstPet, (int)UsingTeam()[0]["instanceId"]);

			Assert.True(Game.Tap(window.contentPane.GetChild("closeButton")));
			// The window detaches from its parent only once its closing has run, so the wait comes
			// before the home icons are checked.
			Assert.True(Game.RunUntil(() => window.parent == null));
			// The home team 2 icon refreshes from the new layout: the hero that came from team 1,
			// and pet 905.
			Assert.Equal(first, team2.HeroData.heroId);
			Assert.Equal(905, team2.MonsterData.instanceId);
		});
	}

	[Fact]
	public void AnEmptyTeamCannotTakeAHeroOrPetFromAnotherTeam()
	{
		FromHome(teams =>
		{
			// Hero 3 locked: with two heroes the third team stays empty.
			Game.Arrange(t => { t["hero"]["heros"]["2"] = Hero(2, 1, 1); t["hero"]["heros"]["3"] = Hero(3, 1, 1, false); },
				"hero/heros/2", "hero/heros/3");
			// Slot 2 (the third team) holds heroId 0, which is the empty-team case under test.
			Assert.Equal(0, (int)UsingTeam()[2]["heroId"]);
			int first = (int)UsingTeam()[0]["heroId"], firstPet = (int)UsingTeam()[0]["instanceId"];
			int sets = Game.Sent("lendTeam.set").Count;

			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(((Desc_Icon.UnitTeamIconNode)teams.m_teams.m_team3).m_hero);
			Assert.True(Game.Tap(Card(window, c => c.HeroData?.heroId == first).m_normalNode.m_multifunctionButton));
			// Choosing another team's hero for an empty team is refused locally with a tip instead
			// of a swap.
			Assert.Equal("THIS TEAM HAS NO HERO TO SWAP", Tip(window));

			Assert.True(Game.Tap(window.MainNode.m_heroMainNode.m_monsterTabButton));
			Assert.True(Game.Tap(Card(window, c => c.MonsterData?.instanceId == firstPet).m_normalNode.m_multifunctionButton));
			Assert.Equal("THIS TEAM HAS NO PET TO SWAP", Tip(window));
			// Half a second gives any stray request time to go out before the count is compared
			// with the baseline.
			Game.Run(0.5f);
			Assert.Equal(sets, Game.Sent("lendTeam.set").Count);
		});
	}

	// ---------------------------------------------------------------- hero upgrade

	static HeroUpgradeWindow OpenHero(BattleTeamNode teams, int heroId)
	{
		// The hero list is opened from the home hero button, not from a team slot, so its cards
		// show upgrade buttons.
		HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_heroButton);
		// Game.Open returns the HeroUpgradeWindow that the card's upgrade button opens.
		return Game.Open<HeroUpgradeWindow>(Card(window, c => c.HeroData?.heroId == heroId).m_normalNode.m_upgradeButton);
	}

	[Fact]
	public void ExpPotionsRaiseAHerosLevel()
	{
		FromHome(teams =>
		{
			// Three potions of item 7 and 1000 gold are set up for hero 1, who starts at level 1
			// with 0 exp.
			Game.Arrange(t => { t["hero"]["heros"]["1"] = Hero(1, 1, 1); t["item"]["items"]["7"]["count"] = 3; t["resource"]["gold"]["count"] = 1000; },
				"hero/heros/1", "item/items/7", "resource/gold");
			HeroUpgradeWindow window = OpenHero(teams, 1);
			HeroExpListNode potions = window.HeroFeatureNode.HeroExpListNode;
			// The list has one entry per potion, so three taps select all three.
			Assert.Equal(3, potions.m_itemListNode.numItems);
			for (int i = 0; i < 3; i++)
				Assert.True(Game.Tap(potions.m_itemListNode.GetChildAt(i)));
			// The upgrade costs 60 gold in total, which matches the 1000 - 60 = 940 checked at the
			// end.
			Assert.Equal("60", ((HeroMonsterResourceButton)potions.m_upgradeButton).m_countLabel.text);
			UpgradeDetailMainWindow detail = Game.Open<UpgradeDetailMainWindow>(potions.m_upgradeButton);

			// Tapping the upgrade button sent hero.usedItemAddExp and opened the detail window.
			ReceivedRequest used = Game.Sent("hero.usedItemAddExp").Last();
			Assert.Equal("1", used.Params["heroId"]);
			// Only itemId and count are kept from each sent entry, so extra fields in the request
			// do not affect the comparison.
			Assert.Equal(new JArray(JObject.FromObject(new { itemId = 7, count = 3 })).ToString(), new JArray(JArray.Parse(used.Params["expItemList"]).Select(e => new JObject { ["itemId"] = e["itemId"], ["count"] = e["count"] })).ToString());
			// 300 exp: level 1 needs 100, level 2 200.
			Assert.Equal(3, HeroDataHandler.Instance.GetHeroData(1).level);
			Assert.Equal("LV.3", ((HeroInfoNode)window.MainNode.m_heroInfoNode).m_levelText.text);
			// The used potions are gone from the live item table.
			Assert.Equal(0, ItemDataHandler.Instance.GetItemData(ItemId.HeroExpSalve1).Count);
			// A restart builds the item table anew from the saved data (a handler of its own, so
			// the live one and the items the screens hold stay as they are).
			ItemDataHandler restarted = new ItemDataHandler();
			// ReloadUserData fills the new handler from the saved data alone, so this checks what
			// a restart would see.
			restarted.ReloadUserData();
			int saved = restarted.GetItemData(ItemId.HeroExpSalve1).Count;
			Assert.True(saved == 0, $"after a restart the player has {saved} EXP potions again, not the 0 left after using them");
			// 1000 - 60 = 940 gold.
			Assert.Equal(940, Gold);
		});
	}

	[Fact]
	public void AtItsTopLevelAHeroGradesUpForShardsAndGold()
	{
		FromHome(teams =>
		{
			// The hero is grade 1 at level 5, its top level, with exactly the 10 shards and 1000
			// gold a grade-up needs.
			Game.Arrange(t => { t["hero"]["heros"]["1"] = Hero(1, 5, 1); t["heroPiece"]["list"]["1"]["count"] = 10; t["resource"]["gold"]["count"] = 1000; },
				"hero/heros/1", "heroPiece/list/1", "resource/gold");
			HeroUpgradeWindow window = OpenHero(teams, 1);
			Assert.True(Game.Tap(window.UpgradeTabButton));
			HeroUpgradeNode grade = (HeroUpgradeNode)window.HeroFeatureNode.m_upgradeNode;
			// The text shows held/needed shards, here (10/10).
			Assert.Equal("(10/10)", grade.m_heroPieceCountText.text);
			// The grade-up costs 500 gold, so 500 of the 1000 are left at the end.
			Assert.Equal("500", ((HeroMonsterResourceButton)grade.m_upgradeButton).m_countLabel.text);
			UpgradeDetailMainWindow detail = Game.Open<UpgradeDetailMainWindow>(grade.m_upgradeButton);

			Assert.Equal("1", Game.Sent("hero.upgradeGrade").Last().Params["heroId"]);
			EduHeroData hero = HeroDataHandler.Instance.GetHeroData(1);
			// A grade-up moves the hero to grade 2 and sets the level back to 1.
			Assert.Equal((2, 1), (hero.grade, hero.level));
			// Rows: max level, level (red, back to 1), fuel, attack. The attack was the grade 1 Lv5
			// one (35) and is the grade 2 Lv1 one (34): lower, so red like the level row.
			GList rows = detail.MainNode.m_node.m_growthListNode;
			// The row at index 1 is the level row and index 3 the attack row.
			UI_UpgradeDetailAttributeNode level = ((UI_UpgradeDetailCellNode)rows.GetChildAt(1)).m_attributeNode, attack = ((UI_UpgradeDetailCellNode)rows.GetChildAt(3)).m_attributeNode;
			// A row counts as red when its value label has the same colour as the level row, which
			// dropped from 5 to 1.
			Assert.True(attack.m_title.text == "35" && attack.m_countLabel.text == "34" && attack.m_countLabel.color == level.m_countLabel.color,
				$"the attack row shows {attack.m_title.text} -> {attack.m_countLabel.text} ({(attack.m_countLabel.color == level.m_countLabel.color ? "red" : "not red")}), not the Lv5 attack 35 -> 34 in red");
			// All 10 shards are spent.
			Assert.Equal(0, HeroPieceDataHandler.Instance.GetHeroPieceData(1).count);
			Assert.Equal(500, Gold);
		});
	}

	/// <summary>
	/// Each row breaks exactly one requirement: level below 5, shards one short of 10, or gold one
	/// short of 500.
	/// </summary>
	[Theory]
	[InlineData(4, 10, 1000, "THE HERO IS NOT AT MAX LEVEL")]
	[InlineData(5, 9, 1000, "NOT ENOUGH HERO SHARDS")]
	[InlineData(5, 10, 499, "NOT ENOUGH GOLD")]
	public void AGradeUpThatTheHeroCannotPayIsRefused(int level, int shards, int gold, string tip)
	{
		FromHome(teams =>
		{
			// One potion of item 7 is added, so the level tab badge depends only on whether the
			// hero is below its top level.
			Game.Arrange(t => { t["hero"]["heros"]["1"] = Hero(1, level, 1); t["heroPiece"]["list"]["1"]["count"] = shards; t["resource"]["gold"]["count"] = gold; t["item"]["items"]["7"]["count"] = 1; },
				"hero/heros/1", "heroPiece/list/1", "resource/gold", "item/items/7");
			int sent = Game.Sent("hero.upgradeGrade").Count;
			HeroUpgradeWindow window = OpenHero(teams, 1);
			Assert.True(Game.Tap(window.UpgradeTabButton));
			// On the grade tab the level tab's badge tells whether a potion can level the hero up.
			Assert.Equal(level < 5 ? "YES" : "NO", window.HeroFeatureNode.m_tabNode.m_upgradeLevelTabButton.m_canUpgrade.selectedPage);
			Assert.True(Game.Tap(((HeroUpgradeNode)window.HeroFeatureNode.m_upgradeNode).m_upgradeButton));
			// The refusal is a tip on the feature node, shown before any request.
			Assert.Equal(tip, Tip(window.HeroFeatureNode));
			Game.Run(0.5f);
			// No hero.upgradeGrade request went out and the grade is still 1.
			Assert.Equal(sent, Game.Sent("hero.upgradeGrade").Count);
			Assert.Equal(1, HeroDataHandler.Instance.GetHeroData(1).grade);
		});
	}

	[Fact]
	public void AGradeUpTheServerRefusesLeavesTheHeroAsItWas()
	{
		FromHome(teams =>
		{
			Game.Arrange(t => { t["hero"]["heros"]["1"] = Hero(1, 5, 1); t["heroPiece"]["list"]["1"]["count"] = 10; t["resource"]["gold"]["count"] = 1000; },
				"hero/heros/1", "heroPiece/list/1", "resource/gold");
			// The gold has gone on the server since the client last heard.
			Game.Arrange(t => t["resource"]["gold"]["count"] = 100);
			HeroUpgradeWindow window = OpenHero(teams, 1);
			Assert.True(Game.Tap(window.UpgradeTabButton));
			// The client's own checks pass, so the request is sent, and the server's refusal comes
			// back as an AlertWindow.
			AlertWindow alert = Game.Open<AlertWindow>(((HeroUpgradeNode)window.HeroFeatureNode.m_upgradeNode).m_upgradeButton);

			Assert.Equal("1", Game.Sent("hero.upgradeGrade").Last().Params["heroId"]);
			Assert.Equal("NOT ENOUGH GOLD", ((Desc_Base.UI_AlertNode)alert.contentPane).m_contentLabel.text);
			Assert.Equal(1, HeroDataHandler.Instance.GetHeroData(1).grade);
			// A refused grade-up never opens the upgrade detail window.
			Assert.Empty(Game.Windows().OfType<UpgradeDetailMainWindow>());
			// Resyncing gold with no change brings the client's count in line with the server's
			// 100 before the next test.
			Game.Arrange(t => { }, "resource/gold");
		});
	}

	// ---------------------------------------------------------------- pet upgrade

	static MonsterUpgradeWindow OpenPet(BattleTeamNode teams, int instanceId)
	{
		// The pet list opens from the home pet button, and Game.Open returns the
		// MonsterUpgradeWindow from the card's upgrade button.
		HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_monsterButton);
		return Game.Open<MonsterUpgradeWindow>(Card(window, c => c.MonsterData?.instanceId == instanceId).m_normalNode.m_upgradeButton);
	}

	[Fact]
	public void FeedingPetsToAPetRaisesItsLevel()
	{
		FromHome(teams =>
		{
			// Pet 911 is the one to feed. Pet 912 is the same kind at level 1, and pet 913 is kind
			// 2 at level 2.
			Game.Arrange(t => { t["monster"]["monsters"]["911"] = Pet(911, 1, 1, 1); t["monster"]["monsters"]["912"] = Pet(912, 1, 1, 1); t["monster"]["monsters"]["913"] = Pet(913, 2, 2, 1); t["resource"]["gold"]["count"] = 1000; },
				"monster/monsters/911", "monster/monsters/912", "monster/monsters/913", "resource/gold");
			MonsterUpgradeWindow window = OpenPet(teams, 911);
			MonsterExpListNode food = window.MonsterFeatureNode.MonsterExpListNode;
			// Food is chosen by tapping cells, found by the instanceId in each cell's data.
			Assert.True(Game.Tap(Cell(food.m_itemListNode, 912)));
			Assert.True(Game.Tap(Cell(food.m_itemListNode, 913)));
			// expConfig, grade 1: level 1 gives 20 exp for 50 gold, level 2 40 for 100.
			Assert.Equal("150", ((HeroMonsterResourceButton)food.m_upgradeButton).m_countLabel.text);
			Game.Open<UpgradeDetailMainWindow>(food.m_upgradeButton);

			ReceivedRequest fed = Game.Sent("monster.upgradeExp").Last();
			Assert.Equal("911", fed.Params["instanceId"]);
			// The fed pets are listed in the order they were tapped.
			Assert.Equal(new[] { 912, 913 }, JArray.Parse(fed.Params["monsterList"]).Select(x => (int)x));
			// Eaten pets are removed from the client's pet table.
			Assert.Null(MonsterDataHandler.Instance.GetMonsterInstanceData(912));
			Assert.Null(MonsterDataHandler.Instance.GetMonsterInstanceData(913));
			MonsterInstanceData pet = MonsterDataHandler.Instance.GetMonsterInstanceData(911);
			// 20 + 40 = 60 exp gives level 2 with 10 exp left over, so level 1 took 50.
			Assert.Equal((2, 10), (pet.level, pet.exp));
			// 912 is of 911's kind, 913 is not: the skill rises one level.
			Assert.Equal(2, pet.skillLevel);
			// 1000 - (50 + 100) = 850 gold.
			Assert.Equal(850, Gold);
		});
	}

	[Fact]
	public void AtItsTopLevelAPetGradesUpByEatingPetsOfItsGrade()
	{
		FromHome(teams =>
		{
			// Pet 921 is grade 1 at level 3, which this test treats as its top level. Pet 922 is
			// grade 1 food.
			Game.Arrange(t => { t["monster"]["monsters"]["921"] = Pet(921, 1, 3, 1); t["monster"]["monsters"]["922"] = Pet(922, 2, 1, 1); t["resource"]["gold"]["count"] = 1000; },
				"monster/monsters/921", "monster/monsters/922", "resource/gold");
			MonsterUpgradeWindow window = OpenPet(teams, 921);
			MonsterExpListNode food = window.MonsterFeatureNode.MonsterExpListNode;
			// The grade-up tab of the feature node changes what the food list's upgrade button
			// does.
			Assert.True(Game.Tap(window.MonsterFeatureNode.m_tabNode.m_upgradeTabButton));
			Assert.True(Game.Tap(Cell(food.m_itemListNode, 922)));
			// gradeConfig: reaching grade 2 costs 600 gold.
			Assert.Equal("600", ((HeroMonsterResourceButton)food.m_upgradeButton).m_countLabel.text);
			// The detail window opens in its "monsterUpgrade" page for a pet grade-up.
			Assert.Equal("monsterUpgrade", Game.Open<UpgradeDetailMainWindow>(food.m_upgradeButton).MainNode.m_node.m_status.selectedPage);

			ReceivedRequest graded = Game.Sent("monster.upgradeGrade").Last();
			Assert.Equal("921", graded.Params["instanceId"]);
			Assert.Equal(new[] { 922 }, JArray.Parse(graded.Params["monsterList"]).Select(x => (int)x));
			Assert.Null(MonsterDataHandler.Instance.GetMonsterInstanceData(922));
			MonsterInstanceData pet = MonsterDataHandler.Instance.GetMonsterInstanceData(921);
			// A grade-up leaves the pet at grade 2, level 1.
			Assert.Equal((2, 1), (pet.grade, pet.level));
			// 1000 - 600 = 400 gold.
			Assert.Equal(400, Gold);
		});
	}

	[Fact]
	public void APetUpgradeWithoutFoodOrGoldIsRefused()
	{
		FromHome(teams =>
		{
			// 49 gold is one short of the 50 a level-1 food pet costs.
			Game.Arrange(t => { t["monster"]["monsters"]["931"] = Pet(931, 1, 1, 1); t["monster"]["monsters"]["932"] = Pet(932, 1, 1, 1); t["resource"]["gold"]["count"] = 49; },
				"monster/monsters/931", "monster/monsters/932", "resource/gold");
			// One baseline covers both request kinds, so neither upgrade may send anything.
			int sent = Game.Sent("monster.upgradeExp").Count + Game.Sent("monster.upgradeGrade").Count;
			MonsterUpgradeWindow window = OpenPet(teams, 931);
			MonsterExpListNode food = window.MonsterFeatureNode.MonsterExpListNode;
			Assert.True(Game.Tap(food.m_upgradeButton));
			// With no food selected the button shows a tip instead of sending.
			Assert.Equal("NO PET SELECTED", Tip(window.MonsterFeatureNode));
			Assert.True(Game.Tap(Cell(food.m_itemListNode, 932)));
			Assert.True(Game.Tap(food.m_upgradeButton));
			Assert.Equal("NOT ENOUGH GOLD", Tip(window.MonsterFeatureNode));
			// Below its top level a pet cannot grade up: the button is off.
			Assert.True(Game.Tap(window.MonsterFeatureNode.m_tabNode.m_upgradeTabButton));
			Assert.Equal("THE PET MUST REACH LV.3 TO GAIN A STAR!", food.m_tipsText.text);
			// Game.Tap returns false because the button takes no tap below the top level.
			Assert.False(Game.Tap(food.m_upgradeButton));
			Game.Run(0.5f);
			Assert.Equal(sent, Game.Sent("monster.upgradeExp").Count + Game.Sent("monster.upgradeGrade").Count);
			// The food pet is still there, so nothing was eaten.
			Assert.NotNull(MonsterDataHandler.Instance.GetMonsterInstanceData(932));
		});
	}

	// ---------------------------------------------------------------- eggs and shard packs

	[Fact]
	public void AnEggHatchesIntoANewPet()
	{
		FromHome(teams =>
		{
			// One egg of id 1 is held, so the box opens instead of pointing to the shop.
			Game.Arrange(t => t["monsterEgg"]["1"]["count"] = 1, "monsterEgg/1");
			// The pet ids before hatching, used to prove the hatched pet is new.
			List<int> pets = MonsterDataHandler.Instance.GetMonsterInstanceList().Select(m => m.instanceId).ToList();
			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_monsterButton);
			// The egg card's box node button opens the box window.
			OpenBoxWindow box = Game.Open<OpenBoxWindow>(((HeroMonsterBoxNode)Card(window, c => c.MonsterEggData?.eggId == 1).m_boxNode).m_button);
			// The box's open button sends monsterEgg.open and opens the window showing the hatched
			// pet.
			OpenBoxToMonsterWindow hatched = Game.Open<OpenBoxToMonsterWindow>(box.MainNode.m_openButton);

			Assert.Equal("1", Game.Sent("monsterEgg.open").Last().Params["eggId"]);
			Assert.Equal(pets.Count + 1, MonsterDataHandler.Instance.GetMonsterInstanceList().Count);
			Assert.NotEqual(0, hatched.MonsterData.instanceId);
			Assert.DoesNotContain(hatched.MonsterData.instanceId, pets);
			Assert.Equal("PET 1", hatched.MainNode.m_titleLabel.text);
			// Its skill, the one its kind's skillConfig names, at level 1.
			MonsterInstanceData pet = MonsterDataHandler.Instance.GetMonsterInstanceData(hatched.MonsterData.instanceId);
			// The skills lookup uses the null-conditional operator, so a missing skill gives null
			// and the assertion fails.
			Assert.Equal(1, pet.skills?.dictionaryValue(pet.monsterData.skillId.ToString())?.intValue("level"));
			Assert.Equal(0, MonsterEggDataHandler.Instance.GetMonsterEggData(1).count);
			// The box window goes once the pet shows; OK closes the pet.
			Assert.True(Game.RunUntil(() => box.parent == null && hatched.MainNode.m_okButton.touchable));
			Assert.True(Game.Tap(hatched.MainNode.m_okButton));
			Assert.True(Game.RunUntil(() => hatched.parent == null));
			// The pet list already holds a card for the hatched pet.
			Assert.NotNull(Card(window, c => c.MonsterData?.instanceId == hatched.MonsterData.instanceId));
		});
	}

	[Fact]
	public void AShardPackThatCompletesAHerosShardsUnlocksTheHero()
	{
		FromHome(teams =>
		{
			// The stand-in deals the pack's shards in turn by its open count: the second are hero 2's.
			Game.Arrange(t => { t["hero"]["heros"]["2"] = Hero(2, 1, 1, false); t["heroPiece"]["list"]["2"]["count"] = 0; t["heroPiecePack"]["1"]["count"] = 1; t["heroPiecePack"]["1"]["openCount"] = 1; },
				"hero/heros/2", "heroPiece/list/2", "heroPiecePack/1");
			Assert.False(HeroDataHandler.Instance.GetHeroData(2).isUnlock);
			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_heroButton);
			OpenBoxWindow box = Game.Open<OpenBoxWindow>(((HeroMonsterBoxNode)Card(window, c => c.HeroPiecePackData?.packId == 1).m_boxNode).m_button);
			OpenBoxToHeroPieceWindow shards = Game.Open<OpenBoxToHeroPieceWindow>(box.MainNode.m_openButton);

			Assert.Equal("1", Game.Sent("heroPiecePack.open").Last().Params["packId"]);
			// This pack gives 10 shards to hero 2.
			Assert.Equal("+10", shards.contentPane.GetChild("countLabel").text);
			// 10 shards are enough to unlock hero 2, and the client knows this as soon as the open
			// request's reply arrives.
			Assert.True(HeroDataHandler.Instance.GetHeroData(2).isUnlock);
			Assert.Equal(0, HeroPiecePackDataHandler.Instance.GetHeroPiecePackData(1).count);
			Assert.True(Game.RunUntil(() => box.parent == null && shards.contentPane.GetChild("okButton").touchable));
			// The shards turn into the hero they unlocked.
			Assert.Equal("HERO 2", shards.contentPane.GetChild("title").text);
			Assert.True(Game.Tap(shards.contentPane.GetChild("okButton")));
			Assert.True(Game.RunUntil(() => shards.parent == null));
			// The open hero list shows hero 2 unlocked.
			Assert.True(Card(window, c => c.HeroData?.heroId == 2).HeroData.isUnlock);
		});
	}

	[Fact]
	public void WithNoEggLeftTheBoxPointsToTheShop()
	{
		FromHome(teams =>
		{
			// With count 0 the egg card's box points to the shop instead of opening.
			Game.Arrange(t => t["monsterEgg"]["1"]["count"] = 0, "monsterEgg/1");
			int sent = Game.Sent("monsterEgg.open").Count;
			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_monsterButton);
			BoxGotoShopMainWindow shop = Game.Open<BoxGotoShopMainWindow>(((HeroMonsterBoxNode)Card(window, c => c.MonsterEggData?.eggId == 1).m_boxNode).m_button);
			Desc_Common.UI_BoxGotoShopNode node = (Desc_Common.UI_BoxGotoShopNode)shop.contentPane.GetChild("node");
			Assert.Equal("NO PET EGG", node.m_titleLabel.text);
			// The status page is BoxGotoStatusOnlyHonour for a pet egg.
			Assert.Equal(BoxGotoShopMainWindow.BoxGotoStatusOnlyHonour, node.m_status.selectedPage);
			// No monsterEgg.open request was sent.
			Assert.Equal(sent, Game.Sent("monsterEgg.open").Count);
		});
	}

	// ---------------------------------------------------------------- archive and info cards

	[Fact]
	public void TheArchiveListsEveryPetAndShowsOnesDetails()
	{
		FromHome(teams =>
		{
			HeroMonsterComponentWindow window = Game.Open<HeroMonsterComponentWindow>(teams.m_monsterButton);
			MonsterArchiveMainWindow archive = Game.Open<MonsterArchiveMainWindow>(window.MainNode.m_heroMainNode.m_collectButton);
			GList list = ((UI_MonsterArchiveMain)archive.contentPane).m_listNode;
			// The archive lists every pet kind from GetMonsterList, owned or not.
			Assert.Equal(MonsterDataHandler.Instance.GetMonsterList().Count, list.numItems);
			// Archive cells carry MonsterData as their data, and the one for kind 2 is picked.
			GObject pet2 = Enumerable.Range(0, list.numChildren).Select(i => list.GetChildAt(i)).First(c => ((MonsterData)c.data).monsterId == 2);
			MonsterArchiveDetailMainWindow detail = Game.Open<MonsterArchiveDetailMainWindow>(pet2);
			UI_MonsterArchiveDetailMain node = (UI_MonsterArchiveDetailMain)detail.contentPane;
			Assert.Equal("PET 2", node.m_titleText.text);
			// The detail's grade node shows a count of 2 for pet kind 2.
			Assert.Equal(2, ((Desc_Icon.GradeNode)node.m_gradeNode).Count);
			// Pet 2: fuel, gold and attack.
			Assert.Equal(new[] { "fuel", "gold", "attack" }, Enumerable.Range(0, node.m_attributeListNode.numChildren).Select(i => ((UI_MonsterAttributeInfoNode)node.m_attributeListNode.GetChildAt(i)).m_status.selectedPage));
		});
	}

	[Fact]
	public void TheDailyRewardsFinalHeroOpensTheHerosInfoCard()
	{
		FromHome(teams =>
		{
			// This test needs the daily reward system already unlocked for the account.
			Assert.True(UnlockSystemDataHandler.Instance.IsSystemUnlocked("dailyReward"));
			SideMainWindow side = Game.Open<SideMainWindow>(Game.Home().m_sideButton);
			GList buttons = ((SideMainNode)side.contentPane).m_buttonList;
			// The side menu button is found by its type page, "daily".
			GObject daily = Enumerable.Range(0, buttons.numChildren).Select(i => buttons.GetChildAt(i)).First(b => ((UI_SideFunctionButton)b).m_type.selectedPage == "daily");
			DailyRewardWindow rewards = Game.Open<DailyRewardWindow>(daily);
			// The seventh day's reward is hero 2's shards (dailyReward.json, reward 507).
			InfoViewMainWindow card = Game.Open<InfoViewMainWindow>(((DailyReward.UI_DailyRewardNode)rewards.contentPane).m_finalReward);
			Desc_InfoView.BodyNode body = (Desc_InfoView.BodyNode)card.MainNode.m_bodyNode;
			Desc_InfoView.InfoNode info = (Desc_InfoView.InfoNode)card.MainNode.m_infoNode;
			Assert.Equal("HeroInfo", body.m_status.selectedPage);
			Assert.Equal("HERO 2", body.m_name.text);
			Assert.Equal("HERO 2 WEAPON", info.m_skillNameLabel.text);
			// The card shows the attack from the client's hero data.
			Assert.Equal(HeroDataHandler.Instance.GetHeroData(2).attack.ToString(), info.m_heroAttack.m_infoCount.text);
		});
	}
}
