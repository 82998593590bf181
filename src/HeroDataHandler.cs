/*
 * Keeps one in-memory record per visible hero by merging the static hero config with the player's
 * saved hero entries. It answers whether a hero can be unlocked, raised a grade or levelled with
 * exp items, and builds the hero list shown for a battle team. Local changes go through the batch
 * path: it rewrites the saved "heros" dictionary, reloads the touched records, fixes the battle
 * team, then posts reload notifications. Server replies to unlock, exp and grade requests are
 * handed to ObjectDataHandler instead. Cost checks read counts from the piece, resource and item
 * handlers, so their answers are only as current as those handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using MiviZo;
using QuavoLin.NotificationCenter;

sealed class HeroDataHandler : DataHandler<HeroDataHandler, Dictionary<string, object>>
{
	public const string WebSocketModuleHero = "hero";
	/// <summary>
	/// Filled only by OnLoadUserData, with one record per config entry not marked disappear; every
	/// lookup is a linear scan by heroId.
	/// </summary>
	private List<EduHeroData> _heroDatas;
	/// <summary>
	/// Read once from config in the constructor.
	/// </summary>
	public int SelectExpItemCount = 0;

	public HeroDataHandler()
	{
		_tableName = WebSocketModuleHero;
		_configRelativeURL = "hero.json";

		_heroDatas = new List<EduHeroData>();

		// LoadConfig runs before the next line because that line reads _config.
		LoadConfig();
		SelectExpItemCount = _config.intValue("selectExpItemCount");
	}

	/// <summary>
	/// Maps a rarity string to a fixed id: S gives 1, A gives 2, B gives 5, and any other value,
	/// null included, falls back to 1.
	/// </summary>
	public int GetRelayHeroId(string number)
	{
		if (number == HeroRarity.HeroRarityS)
		{
			return 1;
		}
		if (number == HeroRarity.HeroRarityA)
		{
			return 2;
		}
		if (number == HeroRarity.HeroRarityB)
		{
			return 5;
		}
		return 1;
	}

	protected override void OnLoadUserData()
	{
		// The list is rebuilt from scratch, so records that the merged list no longer yields do
		// not linger.
		_heroDatas.Clear();

		List<Dictionary<string,object>> heroList = DataBaseGetHeroList(false);
		foreach (Dictionary<string,object> data in heroList)
		{
			EduHeroData heroData = new EduHeroData();
			heroData.ReloadData(data);
			_heroDatas.Add(heroData);
		}
	}

	/// <summary>
	/// Returns the first record whose heroId matches, or null when none does.
	/// </summary>
	public EduHeroData GetHeroData(int heroId)
	{
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (heroId == heroData.heroId)
			{
				return heroData;
			}
		}
		return null;
	}

	/// <summary>
	/// Stops at the first hero that passes the single-hero check; an empty list gives false.
	/// </summary>
	public bool CheckHeroCanUpgrade()
	{
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (CheckHeroCanUpgradeWithOnly(heroData.heroId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A grade upgrade needs the hero to be unlocked, at max level and below max grade, and every
	/// cost of its current grade entry to be met. A key containing "heroPiece" is compared with
	/// that piece's count, and a key containing "resourceGold" with gold owned. Any other key is
	/// never checked, and an empty cost list counts as affordable.
	/// </summary>
	public bool CheckHeroCanUpgradeWithOnly(int heroId)
	{
		bool canUpgrage = false;
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (heroData.isUnlock && heroData.isMaxLevel && heroData.heroId == heroId && !heroData.isMaxGrade)
			{
				// The current grade is passed because DataBaseGetGradeConfig reads
				// gradeConfig[grade - 1], so a grade-1 hero gets the cost of leaving grade 1.
				Dictionary<string,object> config = DataHandler<HeroDataHandler, Dictionary<string,object>>.Instance.DataBaseGetGradeConfig(heroData.heroId, heroData.grade);
				List<object> costList = config.listValue("cost");

				bool allIsWell = true;
				foreach(Dictionary<string,object> item in costList)
				{
					string key = item.stringValue("key");
					int count = item.intValue("count");

					// The piece key is turned into a piece id through the object config's "fid".
					// With a cost count of 30 and 25 pieces owned, 25 < 30 fails the check and the
					// loop breaks.
					if (key.Contains("heroPiece"))
					{
						Dictionary<string,object> pieceObjectConfig = DataHandler<ObjectDataHandler, Dictionary<string,object>>.Instance.GetObjectConfig(key);
						int fid = pieceObjectConfig.intValue("fid");
						HeroPieceData heroPieceData = DataHandler<HeroPieceDataHandler, Dictionary<string, object>>.Instance.GetHeroPieceData(fid);
						if (heroPieceData.count < count)
						{
							allIsWell = false;
							break;
						}
					}
					else if(key.Contains("resourceGold"))
					{
						int ownGold = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetGoldCount();
						if (ownGold < count)
						{
							allIsWell = false;
							break;
						}
					}
				}

				if (allIsWell)
				{
					canUpgrage = true;
				}

				if (canUpgrage)
				{
					return canUpgrage;
				}
			}
		}
		return canUpgrage;
	}

	public bool CheckHeroCanUnlock()
	{
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (CheckHeroCanUnlockWithOnly(heroData.heroId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Levelling is possible when at least one of the three exp salves is held and gold covers the
	/// dearest cost among the salves held. If salves costing 100 and 300 are both held, 300 gold is
	/// required. A heroId of 0 means any hero, otherwise only that hero; a qualifying hero just has
	/// to be below max level.
	/// </summary>
	public bool CheckHeroCanUpgradeLevel(int heroId = 0)
	{
		ItemData itemData1 = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.HeroExpSalve1);
		ItemData itemData2 = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.HeroExpSalve2);
		ItemData itemData3 = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.HeroExpSalve3);

		// totalCount only has to be above zero; the amount of exp it would give is not considered.
		int totalCount = itemData1.Count + itemData2.Count + itemData3.Count;
		int addGold = 0;

		if (itemData1.Count > 0)
		{
			int costGold = itemData1.Config.dictionaryValue("cost").intValue("count");
			addGold = Mathf.Max(addGold, costGold);
		}

		if (itemData2.Count > 0)
		{
			int costGold = itemData2.Config.dictionaryValue("cost").intValue("count");
			addGold = Mathf.Max(addGold, costGold);
		}

		if (itemData3.Count > 0)
		{
			int costGold = itemData3.Config.dictionaryValue("cost").intValue("count");
			addGold = Mathf.Max(addGold, costGold);
		}

		// Gold is read once, before the loop, since it does not vary per hero.
		int ownGold = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetGoldCount();
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (heroId == 0)
			{
				if (!heroData.isMaxLevel && totalCount > 0 && ownGold >= addGold)
				{
					return true;
				}
			}
			else
			{
				if (!heroData.isMaxLevel && totalCount > 0 && heroData.heroId == heroId && ownGold >= addGold)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only a locked hero with this id can pass. Its costs come from config "unlockConfig.cost",
	/// and only keys containing "heroPiece" are compared with piece counts. A failed entry clears
	/// allIsWell but the loop goes on, which leaves the outcome unchanged. An empty cost list
	/// allows the unlock.
	/// </summary>
	public bool CheckHeroCanUnlockWithOnly(int heroId)
	{
		bool canUnlock = false;
		for (int i = 0; i < _heroDatas.Count; i++)
		{
			EduHeroData heroData = _heroDatas[i];
			if (!heroData.isUnlock && heroData.heroId == heroId)
			{
				List<object> costList = heroData.config.dictionaryValue("unlockConfig").listValue("cost");

				bool allIsWell = true;
				foreach (Dictionary<string, object> item in costList)
				{
					string key = item.stringValue("key");

					// The object config lookup runs for every cost key, including keys that are
					// never compared.
					Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(key);
					int fid = objectConfig.intValue("fid");

					int count = item.intValue("count");

					if (key.Contains("heroPiece"))
					{
						HeroPieceData heroPieceData = DataHandler<HeroPieceDataHandler, Dictionary<string,object>>.Instance.GetHeroPieceData(fid);
						if (heroPieceData.count < count)
						{
							allIsWell = false;
						}
					}
				}

				if (allIsWell)
				{
					canUnlock = true;
				}
			}

			if (canUnlock)
			{
				return canUnlock;
			}
		}
		return canUnlock;
	}

	/// <summary>
	/// Returns the handler's own list, so callers that change it change the handler's state.
	/// </summary>
	public List<EduHeroData> GetHeroDataList()
	{
		return _heroDatas;
	}

	/// <summary>
	/// Builds the list in three blocks. Heroes in the battle team for modelType come first, in team
	/// position order. Unlocked heroes outside the team follow, sorted by GradeLevelFuelSortList.
	/// Locked heroes come last.
	/// </summary>
	public List<EduHeroData> GetSortHeroDataList(string modelType)
	{
		List<EduHeroData> resultList = new List<EduHeroData>();

		List<EduHeroData> selectedList = new List<EduHeroData>();
		List<EduHeroData> unSelectList = new List<EduHeroData>();

		List<EduHeroData> unSelectWithUnlockList = new List<EduHeroData>();
		List<EduHeroData> unSelectWithLockList = new List<EduHeroData>();

		// 分類
		foreach (EduHeroData data in _heroDatas)
		{
			// A hero counts as selected whenever its position is anything other than IC.NotFound.
			int order = DataHandler<BattlePrepareDataHandler, Dictionary<string,object>>.Instance.CheckInBattleTeam(modelType, "heros", data.heroId);
			if (order != IC.NotFound)
			{
				selectedList.Add(data);
			}
			else
			{
				unSelectList.Add(data);
			}
		}

		foreach (EduHeroData data in unSelectList)
		{
			if (data.isUnlock)
			{
				unSelectWithUnlockList.Add(data);
			}
			else
			{
				unSelectWithLockList.Add(data);
			}
		}

		// 排序
		selectedList.Sort(delegate(EduHeroData x, EduHeroData y)
		{
			int xOrder = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.CheckInBattleTeam(modelType, "heros", x.heroId);
			int yOrder = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.CheckInBattleTeam(modelType, "heros", y.heroId);
			if (xOrder > yOrder)
			{
				return 1;
			}
			else if (xOrder < yOrder)
			{
				return -1;
			}
			else
			{
				return 0;
			}

		});

		GradeLevelFuelSortList(unSelectWithUnlockList);

		// Locked heroes sort by ascending rarity number, the opposite direction of the unlocked
		// block.
		unSelectWithLockList.Sort(delegate(EduHeroData x, EduHeroData y)
		{
			if (x.GetRarityNumber() > y.GetRarityNumber())
			{
				return 1;
			}
			else if (x.GetRarityNumber() < y.GetRarityNumber())
			{
				return -1;
			}
			else
			{
				return 0;
			}

		});

		// 合併
		foreach(EduHeroData data in selectedList)
		{
			resultList.Add(data);
		}

		foreach(EduHeroData data in unSelectWithUnlockList)
		{
			resultList.Add(data);
		}

		foreach(EduHeroData data in unSelectWithLockList)
		{
			resultList.Add(data);
		}

		return resultList;
	}

	/// <summary>
	/// Sorts descending by rarity number, then by grade, level and fuel. For example, two heroes of
	/// equal rarity with grades 3 and 2 put grade 3 first. Full ties return 0, and List.Sort is not
	/// stable, so their order is not fixed.
	/// </summary>
	private void GradeLevelFuelSortList(List<EduHeroData> list)
	{
		list.Sort(delegate(EduHeroData x, EduHeroData y)
          {
              if (x.GetRarityNumber() > y.GetRarityNumber())
              {
                  return -1;
              }
              else if (x.GetRarityNumber() < y.GetRarityNumber())
              {
                  return 1;
              }
              else if (x.grade > y.grade)
              {
                  return -1;
              }
              else if (x.grade < y.grade)
              {
                  return 1;
              }
              else if (x.level > y.level)
              {
                  return -1;
              }
              else if (x.level < y.level)
              {
                  return 1;
              }
              else if (x.fuel > y.fuel)
              {
                  return -1;
              }
              else if (x.fuel < y.fuel)
              {
                  return 1;
              }
              else
              {
                  return 0;
              }

          });
	}

	public List<EduHeroData> GetUnlockList()
	{
		// A new list on each call, holding the same record objects.
		List<EduHeroData> unlockList = new List<EduHeroData>();
		foreach (EduHeroData data in _heroDatas)
		{
			if (data.isUnlock)
			{
				unlockList.Add(data);
			}
		}

		return unlockList;
	}

	/// <summary>
	/// Wraps one hero payload as {"heros": {heroId: userData}} so a single update takes the same
	/// batch path.
	/// </summary>
	public void UpdateHeroData(Dictionary<string,object> userData)
	{
		Dictionary<string, object> batch = new Dictionary<string, object>();
		Dictionary<string, object> heros = new Dictionary<string, object>();
		string heroId = userData.stringValue("heroId");
		heros.Add(heroId, userData);
		batch.Add("heros", heros);

		BatchUpdateHeroData(batch);
	}

	/// <summary>
	/// Records are saved and reloaded before the battle team is fixed and the notifications go out,
	/// so listeners read updated data.
	/// </summary>
	public void BatchUpdateHeroData(Dictionary<string,object> data)
	{
		DataBaseBatchUpdata(data);

		DataHandler<BattlePrepareDataHandler, Dictionary<string,object>>.Instance.FixBattleTeamData();
		NotificationCenter.Default.Post("ReloadHeroNotification");
		NotificationCenter.Default.Post("CheckHeroStatusNotification");
	}

	/// <summary>
	/// skillLevel is 1-based: level 1 reads charge[0]. A level above the number of entries returns
	/// 0. The "time" value is read as an int and returned as a float.
	/// </summary>
	public float GetHeroSkillCoolDown(int heroId, int skillLevel)
	{
		EduHeroData data = GetHeroData(heroId);
		List<object> skillConfig = data.config.listValue("charge");
		if (skillLevel <= skillConfig.Count)
		{
			return skillConfig[skillLevel - 1].toDictionary().intValue("time");
		}
		return 0;
	}

	#region DataBase
	/// <summary>
	/// Matches on each entry's "heroId" field rather than on its dictionary key, and returns null
	/// when no saved entry exists.
	/// </summary>
	public Dictionary<string,object> DataBaseGetUserData(int heroId)
	{
		Dictionary<string, object> heros = _userData.toDictionary().dictionaryValue("heros");
		foreach (KeyValuePair<string, object> kv in heros)
		{
			if (kv.Value.toDictionary().intValue("heroId") == heroId)
			{
				return kv.Value.toDictionary();
			}
		}

		return null;
	}

	/// <summary>
	/// Each config entry is deep-copied, so writing level, grade and other fields never touches
	/// _config. Entries with disappear == 1 are skipped. When getInitLevel is false and saved data
	/// exists, unlock, level, grade, exp and skills come from the save. Otherwise the hero is
	/// locked at defaultLevel and defaultGrade with 0 exp and a single skill.
	/// </summary>
	public List<Dictionary<string,object>> DataBaseGetHeroList(bool getInitLevel = false)
	{
		Dictionary<string, object> heroConfigs = _config.dictionaryValue("heroConfig");
		List<Dictionary<string, object>> heroList = new List<Dictionary<string, object>>();
		foreach (KeyValuePair<string, object> kv in heroConfigs)
		{
			Dictionary<string, object> cfg = kv.Value.toDictionary().deepCopy();
			int disappear = cfg.intValue("disappear");
			if (disappear == 1)
			{
				continue;
			}
			int heroId = cfg.intValue("heroId");
			bool hasUnlock = false;
			int level = cfg.intValue("defaultLevel");
			int grade = cfg.intValue("defaultGrade");
			int exp = 0;
			Dictionary<string, object> skills = new Dictionary<string, object>();

			Dictionary<string, object> userData = DataBaseGetUserData(heroId);
			if (userData != null && !getInitLevel)
			{
				hasUnlock = userData.boolValue("unlock");
				level = userData.intValue("level");
				grade = userData.intValue("grade");
				exp = userData.intValue("exp");
				skills = userData.dictionaryValue("skills");
			}
			else
			{
				Dictionary<string, object> skillConfigs = cfg.dictionaryValue("skillConfig");
				// The single default skill comes from the first entry that skillConfig enumerates,
				// at that entry's own defaultLevel; First throws if skillConfig is empty.
				int skillId = skillConfigs[skillConfigs.First().Key].toDictionary().intValue("skillId");
				int skillLevel = skillConfigs[skillConfigs.First().Key].toDictionary().intValue("defaultLevel");
				skills.Add(skillId.toString(), new Dictionary<string, object>() { { "skillId", skillId }, { "level", skillLevel } });
			}
			cfg["level"] = level;
			cfg["grade"] = grade;
			cfg["exp"] = exp;
			cfg["unlock"] = hasUnlock;
			cfg["skills"] = skills;

			heroList.Add(cfg);
		}
		return heroList;
	}

	/// <summary>
	/// Uses getInitLevel true, so the result is the hero's starting state whatever the save holds.
	/// Returns null when the id is absent or the hero is marked disappear.
	/// </summary>
	public Dictionary<string, object> GetHeroInitDataConfig(int heroId)
	{
		List<Dictionary<string, object>> heroConfig = DataBaseGetHeroList(true);
		for (int i = 0; i < heroConfig.Count; i++)
		{
			Dictionary<string, object> hero = heroConfig.dictionaryValue(i);
			int cfgHeroId = hero.intValue("heroId");
			if (cfgHeroId == heroId)
			{
				return hero;
			}
		}

		return null;
	}

	/// <summary>
	/// Rebuilds the whole merged list on every call just to pick out one hero.
	/// </summary>
	public Dictionary<string, object> DataBaseGetHeroData(int heroId)
	{
		List<Dictionary<string, object>> heroConfig = DataBaseGetHeroList();
		for (int i = 0; i < heroConfig.Count; i++)
		{
			Dictionary<string, object> hero = heroConfig.dictionaryValue(i);
			int cfgHeroId = hero.intValue("heroId");
			if (cfgHeroId == heroId)
			{
				return hero;
			}
		}

		return null;
	}

	public Dictionary<string, object> DataBaseGetHeroParamsConfig()
	{
		Dictionary<string, object> paramsConfig = _config.dictionaryValue("params");
		// A deep copy, so callers may change it freely.
		return paramsConfig.deepCopy();
	}

	/// <summary>
	/// For each changed hero, the saved entry keyed by the heroId string is added or replaced, and
	/// the record is reloaded. firstUnlockHero keeps the first hero whose record was locked while
	/// its payload says unlocked. Only that one HeroUnlockNotification is posted, even if several
	/// heroes unlock in one batch.
	/// </summary>
	private void DataBaseBatchUpdata(Dictionary<string,object> data)
	{
		int firstUnlockHero = 0;
		Dictionary<string, object> heros = _userData.toDictionary().dictionaryValue("heros");
		Dictionary<string, object> dirHero = data.dictionaryValue("heros");
		foreach (KeyValuePair<string, object> kv in dirHero)
		{
			Dictionary<string, object> changedHero = kv.Value.toDictionary();
			int heroId = changedHero.intValue("heroId");
			Dictionary<string,object> userData = DataBaseGetUserData(heroId);
			if (userData == null)
			{
				heros.Add(heroId.toString(), changedHero);
			}
			else
			{
				heros[heroId.toString()] = changedHero;
			}
			bool unlock = changedHero.boolValue("unlock");
			EduHeroData hero = GetHeroData(heroId);
			// This check reads hero.isUnlock before ReloadData on the next lines, while the record
			// still holds the old state; reversing the order would hide the unlock. A heroId of 0
			// is indistinguishable from "none".
			if (!hero.isUnlock && firstUnlockHero == 0 && unlock)
			{
				firstUnlockHero = heroId;
			}
			Dictionary<string, object> heroConfig = DataBaseGetHeroData(heroId);
			hero.ReloadData(heroConfig);
		}
		// The whole heros dictionary is written once, after every entry has been applied.
		SetUserData("heros", heros);

		if (firstUnlockHero != 0)
		{
			NotificationCenter.Default.Post("HeroUnlockNotification", null, firstUnlockHero);
		}
	}

	/// <summary>
	/// Grade and level are 1-based. A level of 0 returns the whole grade entry. Grade 2 and level 5
	/// read levelConfig[1].levels[4].
	/// </summary>
	public Dictionary<string, object> DataBaseGetLevelConfig(int heroId, int grade, int level = 0)
	{
		Dictionary<string, object> heroConfig = _config.dictionaryValue("heroConfig");
		List<object> gradeConfig = heroConfig[heroId.toString()].toDictionary().listValue("levelConfig");
		Dictionary<string, object> config = gradeConfig.dictionaryValue(grade - 1);
		if (level == 0)
		{
			return config;
		}
		List<object> levelConfig = config.listValue("levels");
		Dictionary<string, object> result = levelConfig.dictionaryValue(level - 1);
		return result;
	}

	public Dictionary<string, object> DataBaseGetGradeConfig(int heroId, int grade)
	{
		Dictionary<string, object> heroConfig = _config.dictionaryValue("heroConfig");
		List<object> gradeConfig = heroConfig[heroId.toString()].toDictionary().listValue("gradeConfig");
		Dictionary<string, object> config = gradeConfig.dictionaryValue(grade - 1);
		return config;
	}

	/// <summary>
	/// Computes the outcome of gaining exp without saving anything. The starting exp and level come
	/// from saved data, and the first threshold comes from the record's maxExp. Each later
	/// threshold is the "exp" of the new level's entry within the record's current grade.
	/// </summary>
	public Dictionary<string, object> DataBaseAddExpStatus(int heroId, int addExp)
	{
		EduHeroData heroData = GetHeroData(heroId);
		Dictionary<string, object> userData = DataBaseGetUserData(heroId);
		int exp = userData.intValue("exp");
		// 从表里拿过来，当前等级
		int level = userData.intValue("level");
		// 玩家经验
		int gotExp = exp + addExp;
		int maxExp = heroData.maxExp;
		bool beginLoop = true;
		while (beginLoop)
		{
			// 用增加的经验与当前的经验相加获得的值拿来与最大经验值相比
			if (gotExp >= maxExp)
			{
				//算角色经验
				gotExp -= maxExp;
				// Example: level 3 of 10, saved exp 80, addExp 50 and maxExp 100 give 130. That
				// becomes 30 at level 4, and if the level-4 threshold is 150 the loop stops there.
				level = Mathf.Min(level + 1, heroData.maxLevel);
				Dictionary<string, object> nextLevelConfig = DataBaseGetLevelConfig(heroId, heroData.grade, level);
				maxExp = nextLevelConfig.intValue("exp");
				// On reaching max level, leftover exp is dropped to 0 and the loop ends, so exp
				// cannot overflow past the cap.
				if (level == heroData.maxLevel)
				{
					gotExp = 0;
					beginLoop = false;
				}
			}
			else
			{
				beginLoop = false;
			}
		}

		// addExp is echoed back unchanged, and maxExp is the threshold for the level reached.
		return new Dictionary<string, object>() { { "level", level }, { "exp", gotExp }, { "addExp", addExp }, { "maxExp", maxExp } };
	}
	#endregion

	#region event
	public void WebUnlockHero(int heroId)
	{
		// The server's reply is routed to WebHandlerUnlockHero.
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleHero, "unlockHero", WebHandlerUnlockHero);
		request.SetParams("heroId", heroId);
		request.RequestStart();
	}

	public void WebHandlerUnlockHero(HTTPRequest request, HTTPMessage response)
	{
		// Any error code other than NoError is dropped with no notification. On success, the
		// "changeObject" payload goes to ObjectDataHandler.SetObjects, not to this handler's
		// records directly.
		if (response.ErrorCode != ServerErrorCode.NoError)
			return;

		Dictionary<string, object> dataDict = response.Data.toDictionary();
		Dictionary<string, object> changeObjectDict = dataDict.dictionaryValue("changeObject");
		ObjectDataHandler.Instance.SetObjects(changeObjectDict);
	}

	public void WebUsedItemAddExp(int heroId, List<Dictionary<string, object>> expItems)
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleHero, "usedItemAddExp", WebHandlerUsedItemAddExp);
		request.SetParams("heroId", heroId);
		// The item list is sent as a single JSON string parameter.
		request.SetParams("expItemList", JsonParse.SerializeObject(expItems));
		request.RequestStart();
	}

	public void WebHandlerUsedItemAddExp(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
			return;

		Dictionary<string, object> dataDict = response.Data.toDictionary();
		Dictionary<string, object> changeObjectDict = dataDict.dictionaryValue("changeObject");
		ObjectDataHandler.Instance.SetObjects(changeObjectDict);

		// Posted only after a successful reply, once the changed objects are applied.
		NotificationCenter.Default.Post("HeroUseItemEndNotification");
	}

	public void WebUpgradeHeroGrade(int heroId)
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleHero, "upgradeGrade", WebHandlerUpgradeGrade);
		request.SetParams("heroId", heroId);
		request.RequestStart();
	}

	public void WebHandlerUpgradeGrade(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
			return;

		Dictionary<string, object> dataDict = response.Data.toDictionary();
		Dictionary<string, object> changeObjectDict = dataDict.dictionaryValue("changeObject");
		ObjectDataHandler.Instance.SetObjects(changeObjectDict);

		// Posted only after a successful reply, once the changed objects are applied.
		NotificationCenter.Default.Post("HeroUpgradeEndNotification");
	}
	#endregion
}
