/*
 * Keeps the player's battle teams in user data, one entry per battle type, each holding parallel
 * heros and monsters id lists with one position per slot. It turns these lists into EduHeroData
 * and MonsterInstanceData objects for battle, for bonus totals and for server upload. One friend
 * team, picked from a list fetched over the lendTeam web socket model and refreshed at most every
 * 30 time units, can be lent into a single slot. GetBattleInstanceData fills that slot from it
 * when asked, while the NotFriend methods leave that slot out. UpdateBattleTeam and
 * UpdateBattleModuleTeam save their changes, and for the main team they also send it to the server
 * through WebLendTeamSet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using MiviZo;

/// <summary>
/// The config loaded from battlePrepare.json has a config section that maps each battle type to its
/// settings, including maxCount. Its initData section holds a default team for each type.
/// </summary>
internal sealed class BattlePrepareDataHandler
    : DataHandler<BattlePrepareDataHandler, Dictionary<string, System.Object>>
{

    #region 属性值

    /// <summary>
    /// Key of each team's hero id list, and of the hero instance lists in the dictionaries this
    /// class returns.
    /// </summary>
    public const string HerosKey = "heros";

    /// <summary>
    /// Key of each team's monster list; when the main team is repaired, its entries are compared
    /// against monster instance ids.
    /// </summary>
    public const string MonstersKey = "monsters";

    /// <summary>
    /// Web socket model name shared by the set, setUsingTeam and friendTeam requests.
    /// </summary>
    public const string WebSocketModelLendTeam = "lendTeam";

    // 连接好友队伍数据
    private Dictionary<string, System.Object> _friendTeamData;

    /// <summary>
    /// Cached friend teams. Each entry is the server's dictionary with its hero and monster entries
    /// replaced by instance objects. The cache is replaced only after a fetch succeeds.
    /// </summary>
    private List<Dictionary<string, System.Object>> _friendTeamDataList;

    /// <summary>
    /// Clock value from NTPManger that must be passed before WebLendTeamGetFriendTeam asks the
    /// server again; until then it serves the cache.
    /// </summary>
    private int _friendTeamRequestTime;
    public int FriendTeamRequestTime
    {
        get
        {
            return this._friendTeamRequestTime;
        }
        set
        {
            this._friendTeamRequestTime = value;
        }
    }
    #endregion

    #region 构造函数

    /// <summary>
    /// Friend state starts empty. A request time of 0 lets the first WebLendTeamGetFriendTeam call
    /// go to the server whenever the clock value is positive.
    /// </summary>
    public BattlePrepareDataHandler()
    {
        this._tableName = "battlePrepare";
        this._configRelativeURL = "battlePrepare.json";

        this.LoadConfig();

        this._friendTeamData = null;
        this._friendTeamDataList = new List<Dictionary<string, System.Object>>();

        this._friendTeamRequestTime = 0;
    }

    #endregion

    #region 自定义函数

    /// <summary>
    /// Resets only the friend state, to the same values the constructor sets; the loaded config is
    /// left as it is.
    /// </summary>
    public override void ClearOutData()
    {
        this._friendTeamData = null;
        this._friendTeamDataList = new List<Dictionary<string, System.Object>>();

        this._friendTeamRequestTime = 0;
    }

    protected override void OnLoadUserData()
    {
        // 不需要做处理
    }

    // 更新连接好友的队伍上阵角色
    public void UpdateFriendTeamData(Dictionary<string, System.Object> data, int index = 0)
    {
        // A null argument removes the lent team, so no slot gets replaced afterwards.
        if (data == null)
        {
            this._friendTeamData = null;
            return;
        }

        Dictionary<string, System.Object> copyData = DictionaryConvert.copy(data);
        // The index is a 1-based slot position, because lookups subtract 1: index 1 lends into
        // slot 0, and the default 0 becomes -1, which matches no slot. Dictionary.Add throws if
        // the data already has an index key.
        copyData.Add("index", index);
        this._friendTeamData = copyData;
    }

    // 获取战斗组队信息
    public int GetBattleTeamCount(string type)
    {
        // Reads config.config[type].maxCount, the number of slots that teams of this type are
        // padded or trimmed toward in UpdateBattleModuleTeam.
        Dictionary<string, System.Object> configData = DictionaryConvert.dictionaryValue(this._config, "config");
        int maxCount = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(configData, type), "maxCount");

        return maxCount;
    }

    // 获取玩家当前被好友队伍数据
    public Dictionary<string, System.Object> GetFriendTeamData()
    {
        return this._friendTeamData;
    }

    // 获取玩家当前被连接好友的队友当前上阵的角色实例数据
    private EduHeroData GetFriendTeamForHeroInstanceData(int slotIndex)
    {
        // Returns the lent hero only for the slot named by its stored index. The "as" cast gives
        // null if the hero entry is not an EduHeroData.
        if (this._friendTeamData == null || this._friendTeamData.Count == 0)
        {
            return null;
        }

        int index = DictionaryConvert.intValue(_friendTeamData, "index");
        index = index - 1;

        // Example: a stored index of 2 gives 1, so only slotIndex 1 gets the friend's hero; every
        // other slot returns null and keeps the player's own hero.
        if (index != slotIndex)
        {
            return null;
        }

        EduHeroData heroData = this._friendTeamData["hero"] as EduHeroData;

        return heroData;
    }

    // 获取玩家当前被连接好友的队友当前上阵的怪兽实例数据
    private MonsterInstanceData GetFriendTeamForMonsterInstanceData(int slotIndex)
    {
        // Same slot matching as the hero lookup, applied to the lent team's monster entry.
        if (this._friendTeamData == null || this._friendTeamData.Count == 0)
        {
            return null;
        }

        int index = DictionaryConvert.intValue(_friendTeamData, "index");
        index = index - 1;

        if (index != slotIndex)
        {
            return null;
        }

        MonsterInstanceData monsterData = this._friendTeamData["monster"] as MonsterInstanceData;

        return monsterData;
    }

    // 获取玩家可登录好友队伍数据
    public List<Dictionary<string, System.Object>> GetFriendTeamDataList()
    {
        // Gives the caller the result of ListConvert.copy on the cache, not the cache field
        // itself.
        return ListConvert.copy(this._friendTeamDataList);
    }

    // 根据玩家id获取玩家可登录好友队伍数据
    public Dictionary<string, System.Object> GetFriendTeamDataList(int userId)
    {
        // List.Find returns the first team whose userId matches, or null when none does.
        return this._friendTeamDataList.Find(
            delegate(Dictionary<string, System.Object> x)
            {
                return (DictionaryConvert.intValue(x, "userId") == userId);
            }
        );
    }

    // 获取好友队伍实例数据
    public Dictionary<string, System.Object> GetFriendTeamInstanceData(Dictionary<string, System.Object> data)
    {
        // Builds battle-ready objects from one raw friend team. The hero is the player's own
        // record for the same heroId, with the friend's level, grade and skills put on top. The
        // monster is loaded straight from the friend's data.
        Dictionary<string, System.Object> retData = new Dictionary<string, System.Object>();

        // 角色实例
        var heroData = DictionaryConvert.dictionaryValue(data, "hero");
        var heroId = DictionaryConvert.intValue(heroData, "heroId");
        // Relies on HeroDataHandler having a record for the friend's heroId, since its userData is
        // read on the next line.
        EduHeroData orgHeroData = HeroDataHandler.Instance.GetHeroData(heroId);
        EduHeroData heroInstanceData = new EduHeroData();
        Dictionary<string, System.Object> cloneUserData = DictionaryConvert.copy(orgHeroData.userData);
        // Each of these blocks sets the key if it is present and adds it if not, so the copy
        // always ends up carrying the friend's value.
        if (cloneUserData.ContainsKey("level"))
        {
            cloneUserData["level"] = DictionaryConvert.intValue(heroData, "level");
        }
        else
        {
            cloneUserData.Add("level", DictionaryConvert.intValue(heroData, "level"));
        }

        if (cloneUserData.ContainsKey("grade"))
        {
            cloneUserData["grade"] = DictionaryConvert.intValue(heroData, "grade");
        }
        else
        {
            cloneUserData.Add("grade", DictionaryConvert.intValue(heroData, "grade"));
        }

        if (cloneUserData.ContainsKey("skills"))
        {
            cloneUserData["skills"] = DictionaryConvert.dictionaryValue(heroData, "skills");
        }
        else
        {
            cloneUserData.Add("skills", DictionaryConvert.dictionaryValue(heroData, "skills"));
        }

        // Forced to true so the borrowed hero counts as available even if the player's own copy of
        // that hero is still locked.
        if (cloneUserData.ContainsKey("unlock"))
        {
            cloneUserData["unlock"] = true;
        }
        else
        {
            cloneUserData.Add("unlock", true);
        }

        heroInstanceData.ReloadData(cloneUserData);

        heroInstanceData.isFriend = true;
        heroInstanceData.friendName = DictionaryConvert.stringValue(data, "userName");
        heroInstanceData.friendId = DictionaryConvert.intValue(data, "userId");
        retData.Add("hero", heroInstanceData);

        // 怪兽实例
        var monsterData = DictionaryConvert.dictionaryValue(data, "monster");
        MonsterInstanceData monsterInstanceData = new MonsterInstanceData();
        monsterInstanceData.ReloadData(monsterData);
        // An instanceId of -1 is neither 0, which marks an empty slot elsewhere, nor the id of any
        // of the player's own monsters, yet still passes the instanceId != 0 checks.
        monsterInstanceData.instanceId = -1;
        monsterInstanceData.isFriend = true;
        monsterInstanceData.friendName = DictionaryConvert.stringValue(data, "userName");
        monsterInstanceData.friendId = DictionaryConvert.intValue(data, "userId");

        retData.Add("monster", monsterInstanceData);

        return retData;
    }

    public Dictionary<string, System.Object> GetBattleInstanceData(string type, bool checkFriend = false)
    {
        // The lists this returns keep one object per slot in slot order. Empty or unusable slots
        // get a blank instance instead of being dropped, so index i still means slot i.
        Dictionary<string, System.Object> data = ObjectConvert.toDictionary(this.GetUserData(type));
        List<object> herosList = DictionaryConvert.listValue(data, HerosKey);
        List<EduHeroData> heros = new List<EduHeroData>();
        for (int i = 0; i < herosList.Count; i++)
        {
            int heroId = ListConvert.intValue(herosList, i);
            EduHeroData heroData = null;
            // With checkFriend set, the lent team's slot takes the friend's hero or monster ahead
            // of the player's own id.
            if (checkFriend)
            {
                heroData = this.GetFriendTeamForHeroInstanceData(i);
            }
            if (heroData == null)
            {
                heroData = HeroDataHandler.Instance.GetHeroData(heroId);
            }
            // Locked or unknown heroes become a blank EduHeroData. The usable ones are rebuilt
            // from userData, so the returned objects are new instances.
            if (heroData != null && heroData.isUnlock)
            {
                EduHeroData heroInstance = new EduHeroData();
                heroInstance.ReloadData(heroData.userData);
                heros.Add(heroInstance);
            }
            else
            {
                EduHeroData heroInstance = new EduHeroData();
                heros.Add(heroInstance);
            }
        }

        List<object> monstersList = DictionaryConvert.listValue(data, MonstersKey);
        List<MonsterInstanceData> monsters = new List<MonsterInstanceData>();
        for (int i = 0; i < monstersList.Count; i++)
        {
            int monsterId = ObjectConvert.toInt(monstersList[i]);
            MonsterInstanceData monsterData = null;
            if (checkFriend)
            {
                monsterData = this.GetFriendTeamForMonsterInstanceData(i);
            }
            if (monsterData == null)
            {
                monsterData = MonsterDataHandler.Instance.GetMonsterInstanceData(monsterId);
            }
            // A monsterId of 0 is treated like a missing monster and gets a blank placeholder.
            if (monsterData != null && monsterData.monsterId != 0)
            {
                MonsterInstanceData monsterInstance = new MonsterInstanceData();
                monsterInstance.ReloadData(monsterData.userMonsterData);
                monsters.Add(monsterInstance);
            }
            else
            {
                MonsterInstanceData monsterInstance = new MonsterInstanceData();
                monsters.Add(monsterInstance);
            }
        }
            
        return new Dictionary<string, System.Object>() { { HerosKey, heros }, { MonstersKey, monsters } };
    }

    public Dictionary<string, System.Object> GetTeamInstanceDataToBattle(string type, bool checkFriend = false)
    {
        // Clears HeroRelayDataHandler's BattleRelayHeroId before building the team for battle;
        // apart from that it is the same as GetBattleInstanceData.
        HeroRelayDataHandler.Instance.BattleRelayHeroId = 0;
        Dictionary<string, System.Object> instanceData = GetBattleInstanceData(type, checkFriend);

        return instanceData;
    }

    public Dictionary<string, System.Object> GetOpponentTeamInstanceData(Dictionary<string, System.Object> data)
    {
        // Turns an opponent's raw team data, as dictionaries of heroId, level, grade and skills
        // plus monster data, into instances in the same shape GetBattleInstanceData returns.
        List<System.Object> heros = DictionaryConvert.listValue(data, HerosKey);
        List<System.Object> monsters = DictionaryConvert.listValue(data, MonstersKey);

        List<EduHeroData> herosInstanceData = new List<EduHeroData>();
        List<MonsterInstanceData> monstersInstanceData = new List<MonsterInstanceData>();

        for (int i = 0; i < heros.Count; i++)
        {
            Dictionary<string, System.Object> hero = ListConvert.dictionaryValue(heros, i);
            int heroId = DictionaryConvert.intValue(hero, "heroId");
            EduHeroData heroData = HeroDataHandler.Instance.GetHeroData(heroId);
            EduHeroData heroInstanceData = new EduHeroData();
            // Like friend heroes, an opponent hero starts from the player's own record for that
            // heroId, so that record must exist.
            heroInstanceData.ReloadData(heroData.userData);
            heroInstanceData.level = DictionaryConvert.intValue(hero, "level");
            heroInstanceData.grade = DictionaryConvert.intValue(hero, "grade");
            heroInstanceData.skills = DictionaryConvert.dictionaryValue(hero, "skills");
            heroInstanceData.isUnlock = true;
            herosInstanceData.Add(heroInstanceData);

            // One blank monster is made per hero, so the monster list always matches the hero
            // count even if the opponent sent fewer monsters.
            MonsterInstanceData monsterInstanceData = new MonsterInstanceData();
            monstersInstanceData.Add(monsterInstanceData);
        }

        for (int i = 0; i < monsters.Count; i++)
        {
            // Monster i fills the placeholder made for hero i, so this needs at least as many hero
            // entries as monster entries.
            MonsterInstanceData monsterInstanceData = monstersInstanceData[i];

            Dictionary<string, System.Object> monster = ListConvert.dictionaryValue(monsters, i);
            monsterInstanceData.ReloadData(monster);
            monsterInstanceData.instanceId = -1;
        }

        return new Dictionary<string, System.Object>() { { HerosKey, herosInstanceData }, { MonstersKey, monstersInstanceData } };
    }

    public Dictionary<string, System.Object> GetTeamDataNotFriend(string type)
    {
        // Builds the player's own team with the lent slot left out. Unlike GetBattleInstanceData,
        // the lists are compacted, so positions no longer line up with slots.
        Dictionary<string, System.Object> data = ObjectConvert.toDictionary(this.GetUserData(type));
        List<System.Object> heros = DictionaryConvert.listValue(data, HerosKey);
        List<System.Object> monsters = DictionaryConvert.listValue(data, MonstersKey);

        List<EduHeroData> herosInstanceData = new List<EduHeroData>();
        List<MonsterInstanceData> monstersInstanceData = new List<MonsterInstanceData>();

        int index = DictionaryConvert.intValue(_friendTeamData, "index");
        index = index - 1;
        // With no lent team, the index is forced to -1 so that no slot gets skipped. An index of 0
        // reaches the same -1 through the subtraction.
        if (_friendTeamData == null)
        {
            index = -1;
        }

        for (int i = 0; i < heros.Count; i++)
        {
            int heroId = ObjectConvert.toInt(heros[i]);
            if (index != -1 && i == index)
            {
                continue;
            }
                
            var heroData = HeroDataHandler.Instance.GetHeroData(heroId);
            // Locked or unknown heroes are dropped entirely here rather than replaced by a
            // placeholder.
            if (heroData != null && heroData.isUnlock)
            {
                EduHeroData heroInstanceData = new EduHeroData();
                heroInstanceData.ReloadData(heroData.userData);
                herosInstanceData.Add(heroInstanceData);
            }
        }

        for (int i = 0; i < monsters.Count; i++)
        {
            int monsterId = ObjectConvert.toInt(monsters[i]);
            if (index != -1 && i == index)
            {
                continue;
            }
                
            MonsterInstanceData monsterData = MonsterDataHandler.Instance.GetMonsterInstanceData(monsterId);
            // Monsters are kept whenever the lookup returns an object; there is no monsterId check
            // as there is in GetBattleInstanceData.
            if (monsterData != null)
            {
                MonsterInstanceData monsterInstanceData = new MonsterInstanceData();
                monsterInstanceData.ReloadData(monsterData.userMonsterData);
                monstersInstanceData.Add(monsterInstanceData);
            }
        }

        return new Dictionary<string, System.Object>() { { HerosKey, herosInstanceData }, { MonstersKey, monstersInstanceData } };
    }

    public EduHeroData GetFirstTeamHeroDataNotMaxLevel(string modelType)
    {
        // Because GetTeamDataNotFriend compacts its lists, element 0 is the first usable non-lent
        // hero, which need not be slot 0.
        Dictionary<string, System.Object> data = this.GetTeamDataNotFriend(modelType);
        if (data == null)
        {
            return null;
        }
        List<EduHeroData> heros = DictionaryConvert.listValue<EduHeroData>(data, HerosKey, null);
        if (heros == null)
        {
            return null;
        }
        EduHeroData heroData = heros[0];
        // Returns the hero only if it can still gain levels and is the player's own unlocked hero;
        // otherwise it returns null.
        if (heroData == null || heroData.isFriend || !heroData.isUnlock || heroData.isMaxLevel)
        {
            return null;
        }

        return heroData;
    }

    public MonsterInstanceData GetFirstTeamMonsterDataNotMaxLevel(string modelType)
    {
        Dictionary<string, System.Object> data = this.GetTeamDataNotFriend(modelType);
        if (data == null)
        {
            return null;
        }
        List<MonsterInstanceData> monsters = DictionaryConvert.listValue<MonsterInstanceData>(data, MonstersKey, null);
        if (monsters == null || monsters.Count == 0)
        {
            return null;
        }
        MonsterInstanceData monsterData = monsters[0];
        // An instanceId of 0 marks an empty slot, so such a monster counts as no candidate.
        if (monsterData == null || monsterData.instanceId == 0 || monsterData.isMaxLevel)
        {
            return null;
        }

        return monsterData;
    }

    public MonsterInstanceData GetTeamMonsterDataToMonster(string modelType, int monsterId)
    {
        Dictionary<string, System.Object> data = this.GetTeamDataNotFriend(modelType);
        if (data == null)
        {
            return null;
        }
        List<MonsterInstanceData> monsters = DictionaryConvert.listValue<MonsterInstanceData>(data, MonstersKey, null);
        if (monsters == null)
        {
            return null;
        }
        // Matches by species monsterId and returns the first filled, non-lent slot's monster;
        // duplicates after it are ignored.
        foreach (var monsterData in monsters)
        {
            if (monsterData != null)
            {
                if (monsterData.instanceId != 0 && monsterData.monsterId == monsterId)
                {
                    return monsterData;
                }
            }
        }

        return null;
    }

    #region 队伍属性累加计算

    // 获取指定模式队伍属性累加的数据
    public TeamDataAdditionObject GetTeamDataAddition(string type)
    {
        // Adds up the score, gold and fuel bonuses of everything that will fight, including the
        // lent friend slot. Fuel bonuses come only from monsters. Example: heroes with addScore 5
        // and 3 plus one monster with addScore 2 give addScore 10.
        Dictionary<string, System.Object> instanceData = this.GetBattleInstanceData(type, true);
        List<EduHeroData> heros = DictionaryConvert.listValue<string, System.Object, EduHeroData>(instanceData, HerosKey, null);
        List<MonsterInstanceData> monsters = DictionaryConvert.listValue<string, System.Object, MonsterInstanceData>(instanceData, MonstersKey, null);

        float addFuelRate = 0;
        float addScoreRate = 0;
        float addGoldRate = 0;
        int addScore = 0;
        int addGold = 0;
        float addFuel = 0;

        foreach (EduHeroData heroData in heros)
        {
            if (heroData != null)
            {
                // Blank placeholders from GetBattleInstanceData are skipped by their heroId being
                // 0.
                if (heroData.heroId != 0)
                {
                    addScore = addScore + heroData.addScore;
                    addGold = addGold + heroData.addGold;
                    addScoreRate = addScoreRate + heroData.addScoreRate;
                    addGoldRate = addGoldRate + heroData.addGoldRate;
                }
            }
        }
        foreach (MonsterInstanceData monsterData in monsters)
        {
            if (monsterData != null)
            {
                // A lent friend monster has instanceId -1, so it passes this check and its bonuses
                // are counted.
                if (monsterData.instanceId != 0 && monsterData.monsterId != 0)
                {
                    addFuel = addFuel + monsterData.addFuel;
                    addScore = addScore + monsterData.addScore;
                    addGold = addGold + monsterData.addGold;
                    addFuelRate = addFuelRate + monsterData.addFuelRate;
                    addScoreRate = addScoreRate + monsterData.addScoreRate;
                    addGoldRate = addGoldRate + monsterData.addGoldRate;
                }
            }
        }

        TeamDataAdditionObject additionData = new TeamDataAdditionObject();
        additionData.addFuelRate = addFuelRate;
        additionData.addScoreRate = addScoreRate;
        additionData.addGoldRate = addGoldRate;

        additionData.addFuel = addFuel;
        additionData.addGold = addGold;
        additionData.addScore = addScore;

        return additionData;
    }

    #endregion 队伍属性累加计算

    #region WEB 战斗上传队伍数据

    public Dictionary<string, System.Object> GetBattleUploadTeamData(string type)
    {
        // Uses the non-friend team, so a lent friend's hero and monster are never uploaded as the
        // player's own.
        Dictionary<string, System.Object> instanceData = GetTeamDataNotFriend(type);
            
        List<EduHeroData> heros = DictionaryConvert.listValue<string, System.Object, EduHeroData>(instanceData, HerosKey, null);
        List<System.Object> uploadHeros = new List<object>();
        foreach (EduHeroData heroData in heros)
        {
            // Only filled entries are sent; each becomes a small dictionary of ids, level, grade
            // and skills.
            if (heroData.heroId != 0)
            {
                var heroDict = new Dictionary<string, System.Object>();
                heroDict.Add("heroId", heroData.heroId);
                heroDict.Add("level", heroData.level);
                heroDict.Add("grade", heroData.grade);
                heroDict.Add("skills", heroData.skills);

                uploadHeros.Add(heroDict);
            }
        }

        List<MonsterInstanceData> monsters = DictionaryConvert.listValue<string, System.Object, MonsterInstanceData>(instanceData, MonstersKey, null);
        List<System.Object> uploadMonsters = new List<object>();
        foreach (MonsterInstanceData monsterData in monsters)
        {
            if (monsterData.instanceId != 0)
            {
                var monsterDict = new Dictionary<string, System.Object>();
                monsterDict.Add("monsterId", monsterData.monsterId);
                monsterDict.Add("instanceId", monsterData.instanceId);
                monsterDict.Add("level", monsterData.level);
                monsterDict.Add("grade", monsterData.grade);
                monsterDict.Add("skills", monsterData.skills);

                uploadMonsters.Add(monsterDict);
            }
        }

        return new Dictionary<string, System.Object>() { { HerosKey, uploadHeros }, { MonstersKey, uploadMonsters } };
    }

    #endregion WEB 战斗上传队伍数据

    #region 队伍系统

    /// <summary>
    /// Places itemId into slot index of the given key's list. If the item already sits in another
    /// slot, the two are swapped instead, so an id never appears twice. Returns whether anything
    /// changed.
    /// </summary>
    public bool UpdateBattleTeam(string type, string key, int itemId, int index)
    {
        bool updated = false;
        Dictionary<string, System.Object> battleTeamData = ObjectConvert.toDictionary(this.GetUserData(type));
        var slotIds = DictionaryConvert.listValue(battleTeamData, key);
        // An index beyond the slot list changes nothing and returns false without saving.
        if (index >= slotIds.Count)
        {
            return updated;
        }
        // A monster may only go into a slot whose hero id is non-zero, and that check reads the
        // heros list at the same index.
        if (key.Equals(MonstersKey))
        {
            var heros = DictionaryConvert.listValue(battleTeamData, HerosKey);
            int heroid = ObjectConvert.toInt(heros[index]);
            // 判断上阵角色是否有可上阵怪兽
            if (heroid != 0)
            {
                // 检查选择的怪兽是否包含在队伍里面
                int itemIndex = slotIds.FindIndex(delegate(System.Object s)
                        {
                    return ObjectConvert.toInt(s) == itemId;
                });
                if (itemIndex >= 0)
                {
                    // 已在队伍里面，交换怪兽位置
                    int tempId = ObjectConvert.toInt(slotIds[index]);
                    // Example: monsters [11, 12, 0] with itemId 12 at index 0 gives itemIndex 1
                    // and tempId 11, so the result is [12, 11, 0].
                    if (tempId != 0)
                    {
                        slotIds[itemIndex] = tempId;
                        slotIds[index] = itemId;

                        updated = true;
                    }
                    else
                    {
                        // 如果选中位置为0，交换位置后还要先判断当前位置是否有可用怪兽
                        int heroForMonster = ObjectConvert.toInt(heros[itemIndex]);
                        // If the target slot is empty, the monster moves there and leaves 0
                        // behind, but only when the hero at its old position is non-zero.
                        if (heroForMonster != 0)
                        {
                            slotIds[itemIndex] = tempId;
                            slotIds[index] = itemId;

                            updated = true;
                        }
                    }
                }
                else
                {
                    // 未在队伍里面，直接替换
                    slotIds[index] = itemId;

                    updated = true;
                }
            }
        }
        else
        {
            // 检查选择的角色是否包含在队伍里面
            int itemIndex = slotIds.FindIndex(delegate(System.Object s)
                    {
                return ObjectConvert.toInt(s) == itemId;
            });
            if (itemIndex >= 0)
            {
                // 已在队伍里面，交换角色位置
                int tempId = ObjectConvert.toInt(slotIds[index]);
                // For heroes, moving one already in the team into an empty slot (tempId 0) is
                // refused and returns false.
                if (tempId != 0)
                {
                    slotIds[itemIndex] = tempId;
                    slotIds[index] = itemId;

                    updated = true;
                }
            }
            else
            {
                // 未在队伍里面，直接替换
                slotIds[index] = itemId;

                updated = true;
            }
        }

        // On a change it saves, posts ReloadTeamDataNotification, and for the main team pushes the
        // new lineup to the server.
        if (updated)
        {
            this.SaveUserData();

            NotificationCenter.Default.Post("ReloadTeamDataNotification");

            //Web通知更换队伍
            if (type.Equals("main"))
            {
                this.WebLendTeamSet();
            }
        }

        return updated;
    }

    /// <summary>
    /// Web保存当前主力队伍信息
    /// </summary>
    public void WebLendTeamSet()
    {
        // Sends the main team without the lent slot. The slot 0 hero and monster are sent as the
        // lendable pair through set, then every slot is sent as JSON through setUsingTeam.
        Dictionary<string, System.Object> instanceData = GetBattleInstanceData("main");
        List<EduHeroData> heros = ObjectConvert.toList<EduHeroData>(instanceData[HerosKey]);
        List<MonsterInstanceData> monsters = ObjectConvert.toList<MonsterInstanceData>(instanceData[MonstersKey]);

        var dicVal = new List<System.Object>();

        for (int index = 0; index < heros.Count; index++)
        {
            var teamSlot = new Dictionary<string, System.Object>();
            EduHeroData heroData = heros[index];
            MonsterInstanceData monsterData = null;
            if (index < monsters.Count)
            {
                monsterData = monsters[index];
            }
            // Each slot sends heroId 0 for a locked hero and instanceId 0 for an empty or missing
            // monster, so the server always receives one entry per hero slot.
            if (heroData.isUnlock)
            {
                teamSlot.Add("heroId", heroData.heroId);
            }
            else
            {
                teamSlot.Add("heroId", 0);
            }
            if (monsterData != null && monsterData.instanceId != 0)
            {
                teamSlot.Add("instanceId", monsterData.instanceId);
            }
            else
            {
                teamSlot.Add("instanceId", 0);
            }
            dicVal.Add(teamSlot);
        }
           
        int heroId = 0;
        // Reads element 0 of both lists, which assumes the main team has at least one hero slot
        // and one monster slot.
        EduHeroData leaderHero = heros[0];
        if (leaderHero != null)
        {
            if (leaderHero.isUnlock)
            {
                heroId = leaderHero.heroId;
            }
        }

        int monsterInstanceId = 0;
        MonsterInstanceData leaderMonster = monsters[0];
        if (leaderMonster != null && leaderMonster.instanceId != 0)
        {
            monsterInstanceId = leaderMonster.instanceId;
        }

        var webReq = new WebSocketRequest(WebSocketModelLendTeam, "set");
        // Neither request shows a loading indicator or an error popup.
        webReq.IndicatorType = ActivityIndicatorType.None;
        webReq.PopupType = ErrorPopupType.None;
        webReq.SetParams("heroId", heroId);
        webReq.SetParams("monsterInstanceId", monsterInstanceId);
        webReq.RequestStart();


        WebLendTeamSetUsingTeam(JsonParse.SerializeObject(dicVal));
    }

    /// <summary>
    /// Web保存主力队伍信息
    /// </summary>
    private void WebLendTeamSetUsingTeam(string teamJson)
    {
        var webReq = new WebSocketRequest(WebSocketModelLendTeam, "setUsingTeam");
        webReq.IndicatorType = ActivityIndicatorType.None;
        webReq.PopupType = ErrorPopupType.None;
        webReq.SetParams("usingTeam", teamJson);
        webReq.RequestStart();
    }

    /// <summary>
    /// Web登录玩家好友列表队伍
    /// </summary>
    public void WebLendTeamGetFriendTeam()
    {
        // Example: a fetch at time 1000 sets the request time to 1030. A call at 1020 gives diff
        // 10 and only reposts the cached result. At 1031 diff is -1, so it fetches. At exactly
        // 1030, diff is 0, which is not below zero, so it does not fetch.
        int diff = this._friendTeamRequestTime - NTPManger.Instance.time;
        if (diff < 0)
        {
            var webReq = new WebSocketRequest(WebSocketModelLendTeam, "friendTeam", HandlerLendTeamGetFriendTeam);
            webReq.IndicatorType = ActivityIndicatorType.None;
            webReq.PopupType = ErrorPopupType.None;
            webReq.RetryCount = 0;
            webReq.RequestStart();
        }
        else
        {
            // Posting success without a request lets listeners redraw from the current cache.
            NotificationCenter.Default.Post("ReloadFriendListTeamDataNotification", null, true);
        }
    }

    /// <summary>
    /// 处理Web登录玩家好友列表队伍
    /// </summary>
    public void HandlerLendTeamGetFriendTeam(HTTPRequest request, HTTPMessage response)
    {
        // Runs as the callback of the friendTeam request. It fills the cache and then posts
        // ReloadFriendListTeamDataNotification with whether it succeeded.
        bool succeeded = true;
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            var data = ObjectConvert.toDictionary(response.Data);
            if (data != null)
            {
                // The old list is cleared only once a valid payload has arrived, so a failed
                // request keeps the previous teams.
                this._friendTeamDataList.Clear();

                List<System.Object> friendList = DictionaryConvert.listValue(data, "list");
                for (int i = 0; i < friendList.Count; i++)
                {
                    Dictionary<string, System.Object> friendTeam = ListConvert.dictionaryValue(friendList, i);
                    Dictionary<string, System.Object> instanceData = this.GetFriendTeamInstanceData(friendTeam);
                    EduHeroData heroData = instanceData["hero"] as EduHeroData;
                    MonsterInstanceData monsterData = instanceData["monster"] as MonsterInstanceData;
                    // The raw hero and monster dictionaries are overwritten in place with instance
                    // objects, so cached entries mix raw fields such as userId and userName with
                    // objects. This is why GetFriendTeamFor* can cast them directly once an entry
                    // is passed to UpdateFriendTeamData.
                    friendTeam["hero"] = heroData;
                    friendTeam["monster"] = monsterData;
                

                    this._friendTeamDataList.Add(friendTeam);
                }

                // 每隔半分钟重新获取一次好友列表队伍数据
                this._friendTeamRequestTime = NTPManger.Instance.time + 30;
            }
            else
            {
                succeeded = false;
            }
        }
        else
        {
            succeeded = false;
        }
        NotificationCenter.Default.Post("ReloadFriendListTeamDataNotification", null, succeeded);
    }

    // 检查指定类型Key是否已在战斗队伍里面,如未在队形里会返回-1
    public int CheckInBattleTeam(string type, string key, int itemId)
    {
        // Finds the first slot of the given list whose id equals itemId, after converting each
        // entry with ObjectConvert.toInt.
        Dictionary<string, System.Object> battleTeamData = ObjectConvert.toDictionary(this.GetUserData(type));
        var slotIds = DictionaryConvert.listValue(battleTeamData, key);
        int itemIndex = slotIds.FindIndex(delegate(System.Object s)
                {
            return ObjectConvert.toInt(s) == itemId;
        });
        if (itemIndex >= 0)
        {
            return itemIndex;
        }

        return IC.NotFound;
    }

    public int CheckInAllModelTeam(string key, int itemId)
    {
        Dictionary<string, System.Object> configData = DictionaryConvert.dictionaryValue(this._config, "config");
        // Checks every battle type from the config and returns the first slot index found. The
        // index alone does not say which team it came from.
        foreach (var moudle in configData)
        {
            string modelType = moudle.Key;
            int index = this.CheckInBattleTeam(modelType, key, itemId); 
            if (index >= 0)
            {
                return index;
            }
        }

        return IC.NotFound;
    }

    // 检查修正指定战斗模块队伍数据
    public void UpdateBattleModuleTeam(string type)
    {
        // Repairs one team. It creates the team from initData if it is missing, and copies
        // non-main teams from the main team. It nudges list lengths toward maxCount and replaces
        // slots that refer to locked heroes or missing or fostered monsters. It saves, reloads and
        // syncs only if something changed.
        bool update = false;

        Dictionary<string, System.Object> teamData = ObjectConvert.toDictionary(this.GetUserData(type));
        // A type with no saved team and no initData entry is left alone, and nothing is saved for
        // it.
        if (teamData == null)
        {
            Dictionary<string, System.Object> initData = DictionaryConvert.dictionaryValue(this._config, "initData");
            if (DictionaryConvert.containsKey(initData, type))
            {
                teamData = DictionaryConvert.dictionaryValue(initData, type);

                this.SetUserData(type, teamData, false);

                update = true;
            }
            else
            {
                return;
            }
        }
        // Reads the main team's current saved state; the non-main copy and the fallbacks below use
        // it.
        Dictionary<string, System.Object> battleTeamData = ObjectConvert.toDictionary(this.GetUserData("main"));
        int maxCount = this.GetBattleTeamCount(type);

        var battleHeros = DictionaryConvert.listValue(battleTeamData, HerosKey);
        var battleMonsters = DictionaryConvert.listValue(battleTeamData, MonstersKey);
        var heros = DictionaryConvert.listValue(teamData, HerosKey);
        var monsters = DictionaryConvert.listValue(teamData, MonstersKey);

        var teamHeros = HeroDataHandler.Instance.GetHeroDataList();
            
        // Non-main teams are rebuilt from the first maxCount - 1 main slots. Example: with
        // maxCount 3 and main heros [4, 5, 6], the list becomes [4, 5], and the padding step then
        // appends 0 to give [4, 5, 0].
        if (!type.Equals("main"))
        {
            update = true;
            heros.Clear();
            monsters.Clear();

            for (int i = 0; i < battleHeros.Count; i++)
            {
                if (i < maxCount - 1)
                {
                    int heroId = ObjectConvert.toInt(battleHeros[i]);
                    heros.Add(heroId);
                }
            }
            for (int i = 0; i < battleMonsters.Count; i++)
            {
                if (i < maxCount - 1)
                {
                    int monsterId = ObjectConvert.toInt(battleMonsters[i]);
                    monsters.Add(monsterId);
                }
            }

            // Writes an update flag into non-main team data, and it is always true here.
            teamData["update"] = update;
        }

        // Removes or adds only one entry per call, so a list that is two or more away from
        // maxCount still differs after this pass.
        if (heros.Count > maxCount)
        {
            heros.RemoveAt(heros.Count - 1);
            update = true;
        }
        else if (heros.Count < maxCount)
        {
            heros.Add(0);
            update = true;
        }
        // Any hero id that is not an unlocked hero gets replaced. The main team takes the first
        // unlocked hero not already listed, while other teams take the main team's hero at the
        // same index.
        for (int i = 0; i < heros.Count; i++)
        {
            int heroId = ListConvert.intValue(heros, i);
            bool eixsted = false;
            EduHeroData heroData = HeroDataHandler.Instance.GetHeroData(heroId);
            if (heroData != null && heroData.isUnlock)
            {
                eixsted = true;
            }

            if (!eixsted)
            {
                if (type.Equals("main"))
                {
                    // 角色没有上阵，调整队形
                    heros[i] = 0;
                    // Candidates are tried in GetHeroDataList order. If every unlocked hero is
                    // already listed, the slot stays 0.
                    foreach (var candidate in teamHeros)
                    {
                        if (candidate.isUnlock)
                        {
                            int tempIndex = heros.FindIndex(delegate(System.Object s)
                                    {
                                return ObjectConvert.toInt(s) == candidate.heroId;
                            });
                            if (tempIndex == IC.NotFound)
                            {
                                heros[i] = candidate.heroId;
                                update = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Reads the main team's list at position i, so the main list must be at least
                    // as long as this team's list.
                    int newHeroId = ObjectConvert.toInt(battleHeros[i]);
                    heros[i] = newHeroId;
                    update = true;
                }
            }
        }
        // 主队伍上阵角色有0检查是否都解锁
        if (type.Equals("main"))
        {
            // Reads slots 0 to 2 directly, so main teams are assumed to have at least three hero
            // slots.
            int heroIndex1 = ListConvert.intValue(heros, 0);
            EduHeroData heroData1 = HeroDataHandler.Instance.GetHeroData(heroIndex1);
            int heroIndex2 = ListConvert.intValue(heros, 1);
            EduHeroData heroData2 = HeroDataHandler.Instance.GetHeroData(heroIndex2);
            int heroIndex3 = ListConvert.intValue(heros, 2);
            EduHeroData heroData3 = HeroDataHandler.Instance.GetHeroData(heroIndex3);

            // A missing first hero causes all three slots to be refilled in candidate order. They
            // are zeroed first, so FindIndex only rejects heroes already placed in this pass.
            if (heroData1 == null || !heroData1.isUnlock)
            {
                heros[0] = 0;
                heros[1] = 0;
                heros[2] = 0;
                for (int i = 0; i < 3; i++)
                {
                    foreach (var candidate in teamHeros)
                    {
                        if (candidate.isUnlock)
                        {
                            int tempIndex = heros.FindIndex(delegate(System.Object s)
                                    {
                                return ObjectConvert.toInt(s) == candidate.heroId;
                            });
                            if (tempIndex == IC.NotFound)
                            {
                                heros[i] = candidate.heroId;
                                break;
                            }
                        }
                    }
                }
                update = true;
            }
            else if (heroData2 == null || !heroData2.isUnlock)
            {
                // A gap in slot 1 with slot 2 filled triggers the same refill, which closes the
                // gap. A gap with slot 2 also empty is left as it is.
                if (heroData3 != null && heroData3.isUnlock)
                {
                    heros[0] = 0;
                    heros[1] = 0;
                    heros[2] = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        foreach (var candidate in teamHeros)
                        {
                            if (candidate.isUnlock)
                            {
                                int tempIndex = heros.FindIndex(delegate(System.Object s)
                                        {
                                    return ObjectConvert.toInt(s) == candidate.heroId;
                                });
                                if (tempIndex == IC.NotFound)
                                {
                                    heros[i] = candidate.heroId;
                                    break;
                                }
                            }
                        }
                    }
                    update = true;
                }
            }
        }

        // Same one-step length adjustment as for heroes, applied to the monster list.
        if (monsters.Count > maxCount)
        {
            monsters.RemoveAt(monsters.Count - 1);
            update = true;
        }
        else if (monsters.Count < maxCount)
        {
            monsters.Add(0);
            update = true;
        }
        // Monster slot i goes with hero slot i, so the hero list must have at least as many
        // entries as the monster list.
        for (int i = 0; i < monsters.Count; i++)
        {
            int heroId = ListConvert.intValue(heros, i);
            bool heroEixsted = false;
            bool monsterEixsted = false;
            EduHeroData heroData = HeroDataHandler.Instance.GetHeroData(heroId);
            if (heroData != null && heroData.isUnlock)
            {
                heroEixsted = true;
            }

            int monsterId = ObjectConvert.toInt(monsters[i]);
            MonsterInstanceData monsterData = MonsterDataHandler.Instance.GetMonsterInstanceData(monsterId);
            // A monster that is fostered counts as absent even if its instance still exists.
            bool fosterageing = FosterageDataHandler.Instance.IsFosteredMonster(monsterId);
            if (fosterageing)
            {
                monsterEixsted = false;
            }
            else
            {
                if (monsterData == null)
                {
                    monsterEixsted = false;
                }
                else
                {
                    monsterEixsted = true;
                }
            }

            // A slot without an unlocked hero is never repaired, whatever monster id it holds.
            if (!heroEixsted)
            {
                monsterEixsted = true;
            }

            if (!monsterEixsted)
            {
                if (type.Equals("main"))
                {
                    // 怪兽ID不存在，调整队形
                    monsters[i] = 0;
                    // For the main team, the replacement is the first owned monster instance that
                    // is neither already in the team nor fostered; if none qualifies, the slot
                    // stays 0.
                    var monsterList = MonsterDataHandler.Instance.GetMonsterInstanceList();
                    foreach (var candidate in monsterList)
                    {
                        int tempIndex = monsters.FindIndex(delegate(System.Object s)
                                {
                            return ObjectConvert.toInt(s) == candidate.instanceId;
                        });
                        bool candidateFostered = FosterageDataHandler.Instance.IsFosteredMonster(candidate.instanceId);
                        if (tempIndex == IC.NotFound && !candidateFostered)
                        {
                            monsters[i] = candidate.instanceId;
                            update = true;
                            break;
                        }
                    }
                }
                else
                {
                    int newMonsterId = ObjectConvert.toInt(battleMonsters[i]);
                    monsters[i] = newMonsterId;
                    update = true;
                }
            }
        }

        // After saving, user data is loaded again, and only the main team is sent to the server.
        if (update)
        {
            this.SaveUserData();

            this.LoadUserData();

            //Web通知更换队伍
            if (type.Equals("main"))
            {
                this.WebLendTeamSet();
            }
        }
    }

    // 修正战斗队伍数据
    public void FixBattleTeamData()
    {
        // Repairs every type named in the config, then posts one ReloadTeamDataNotification.
        // Non-main teams copy whatever the main team holds when their turn comes, so main's own
        // repair reaches them only if main runs before them.
        Dictionary<string, System.Object> configData = DictionaryConvert.dictionaryValue(this._config, "config");
        foreach (var moudle in configData)
        {
            string modelType = moudle.Key;
            this.UpdateBattleModuleTeam(modelType);
        }
        NotificationCenter.Default.Post("ReloadTeamDataNotification");
    }

    // 覆盖数据库战斗队伍数据并修正
    public void DataBaseInitData()
    {
        // Replaces all saved teams with the config's initData, saves them, and then runs the full
        // repair pass over every type.
        this._userData = DictionaryConvert.dictionaryValue(this._config, "initData");

        this.SaveUserData();

        this.FixBattleTeamData();
    }
    #endregion

    #endregion

}
