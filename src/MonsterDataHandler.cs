/*
 * Keeps the monster templates read from config and the player's owned monster instances read from
 * user data. It also answers the queries that the monster screens and upgrade flows need. The
 * constructor sets the table name and config file, then calls LoadConfig and reads slot limits
 * from _config. OnLoadConfig builds the template list, and OnLoadUserData rebuilds the instance
 * list from the user table's "monsters" map. Queries filter instances by team membership and
 * fostering, then sort them. Writes go through the batch update and batch delete paths, which keep
 * the stored map and the in-memory list in step and post refresh notifications.
 */
using UnityEngine;
using System;
using MiviZo;
using QuavoLin;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;

/**
 * 怪物数据
 */
internal sealed class MonsterDataHandler : DataHandler<MonsterDataHandler, Dictionary<string,object>>
{
    /// <summary>
    /// Used both as this handler's table name and as the WebSocket module for the upgradeExp and
    /// upgradeGrade requests.
    /// </summary>
    public const string WebSocketModuleMonster = "monster";
    public const string ComputeTypeAdderSubtractor = "adder-subtractor";
    public const string ComputeTypeCompare = "compare";
    /// <summary>
    /// Read from config key "selectExpItemCount"; stays 0 when the key is missing.
    /// </summary>
    public int SelectExpItemCount = 0;
    /// <summary>
    /// Read from the user table's top-level "count" in OnLoadUserData; CheckSlotMax compares the
    /// instance count against it.
    /// </summary>
    public int MonsterSlotCount = 0;
    /// <summary>
    /// Read from config key "maxCount"; stays 0 when the key is missing.
    /// </summary>
    public int MaxMonsterSlotCount = 0;

    /// <summary>
    /// Templates built from the config's "config" map, kept sorted by defaultGrade from highest to
    /// lowest.
    /// </summary>
    private List<MonsterData> _monsterDatas;
    /// <summary>
    /// Owned instances; AddMonsterInstanceData reloads an existing entry with the same instanceId
    /// instead of adding a second one.
    /// </summary>
    private List<MonsterInstanceData> _monsterInstanceDatas;

    public MonsterDataHandler()
    {
        _tableName = MonsterDataHandler.WebSocketModuleMonster;
        _configRelativeURL = "monster.json";
        // Both lists are created before LoadConfig so they exist if OnLoadConfig runs during
        // loading; ReloadMonsterDataList clears _monsterDatas.
        _monsterInstanceDatas = new List<MonsterInstanceData>();
        _monsterDatas = new List<MonsterData>();
        
        this.LoadConfig();

        // Read after LoadConfig so that _config holds the loaded file; a missing key gives 0.
        SelectExpItemCount = DictionaryConvert.intValue<String, object>(_config, "selectExpItemCount", 0);
        MaxMonsterSlotCount = DictionaryConvert.intValue<String, object>(_config, "maxCount", 0);
    }

    protected override void OnLoadConfig()
    {
        this.ReloadMonsterDataList();
    }
    
    protected override void OnLoadUserData()
    {
        Dictionary<string, object> userTable = ObjectConvert.toDictionary(_userData, null);
        MonsterSlotCount = DictionaryConvert.intValue<String, object>(userTable, "count", 0);

        // The list is cleared and refilled, so instances no longer in storage drop out, while
        // stored ones are reloaded or created.
        this._monsterInstanceDatas.Clear();

        Dictionary<string, object> monsters = this.DataBaseGetUserData();
        if (monsters != null)
        {
            foreach (KeyValuePair<string, object> item in monsters)
            {
                Dictionary<string, object> monster = ObjectConvert.toDictionary(item.Value, null);
                // Each value in the stored map is one monster's dictionary; the keys are instance
                // ids as strings.
                this.AddMonsterInstanceData(monster);
            }
        }        
    }

    /// <summary>
    /// True when owned count reaches the slot count. If "count" is absent, MonsterSlotCount is 0
    /// and even an empty list reports full (0 &gt;= 0).
    /// </summary>
    public bool CheckSlotMax() {
        return (this._monsterInstanceDatas.Count >= MonsterSlotCount);
    }

    /// <summary>
    /// Rebuilds the templates from the raw "config" map, skipping null or empty entries, then sorts
    /// them so higher defaultGrade comes first.
    /// </summary>
    private void ReloadMonsterDataList() 
    {
        _monsterDatas.Clear();
        Dictionary<string, object> configs = this.DataBaseGetMonsterConfigs("config");
        if (configs != null ) {
            foreach (KeyValuePair<string, object> item in configs)
            {
                Dictionary<string, object> monster = ObjectConvert.toDictionary(item.Value, null);
                if (monster == null || monster.Count == 0) {
                    continue;
                }
                MonsterData itemData = new MonsterData();
                itemData.ReloadData(monster);
                this._monsterDatas.Add(itemData);
            }
        }
        // Returning -1 when x has the higher grade puts higher grades first: grades 1, 3, 2 end up
        // as 3, 2, 1. List.Sort is unstable, so equal grades keep no fixed order.
        this._monsterDatas.Sort(delegate(MonsterData x, MonsterData y) {
            if (x.defaultGrade > y.defaultGrade)
            {
                return -1;
            }
            else if (x.defaultGrade < y.defaultGrade) 
            {
                return 1;
            }
            return 0;
        });
    }

    /// <summary>
    /// Stops at the first instance that passes CheckMonsterCanUpgradeWithOnly; false for an empty
    /// list.
    /// </summary>
    public bool CheckCanUpgrade() {
        for (int i = 0; i < _monsterInstanceDatas.Count; i++)
        {
            MonsterInstanceData monster = _monsterInstanceDatas[i];
            if (this.CheckMonsterCanUpgradeWithOnly(monster.instanceId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts instances of this grade that sit in no team, and succeeds once the count reaches the
    /// grade number. For grade 3, it needs three free grade-3 monsters, and the candidate itself
    /// counts if it is not on a team.
    /// </summary>
    private bool CheckGradeIsEnough(int grade) {
        int requiredCount = grade;
        int count = 0;
        for (int i = 0; i < _monsterInstanceDatas.Count; i++)
        {
            MonsterInstanceData monster = _monsterInstanceDatas[i];
            // CheckInAllModelTeam gives IC.NotFound for a monster in no team of any mode; team
            // members are never counted as material.
            int teamIndex = BattlePrepareDataHandler.Instance.CheckInAllModelTeam("monsters", monster.instanceId);
            if (monster.grade == grade && teamIndex == IC.NotFound)
            {
                count++;
                if (count >= requiredCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An instance can upgrade only when it is at max level, is not at max grade, and
    /// CheckGradeIsEnough finds enough free monsters of its grade. An unknown id returns false.
    /// </summary>
    public bool CheckMonsterCanUpgradeWithOnly(int instanceId) {
        bool result = false;
        for (int i = 0; i < _monsterInstanceDatas.Count; i++)
        {
            MonsterInstanceData monster = _monsterInstanceDatas[i];
            if (monster.instanceId == instanceId)
            {
                if (monster.isMaxLevel && 
                !monster.isMaxGrade &&
                this.CheckGradeIsEnough(monster.grade))
                {
                    return true;
                }
            }
        }
        return result;
    }

    public void AddMonster(int monsterId) {
        // The request is asynchronous; nothing local changes here, and the result is applied in
        // AddMonsterHandler.
        WebSocketRequest req = new WebSocketRequest("test", "addMonster", new OnResponse(this.AddMonsterHandler));
        req.SetParams("monsterId", monsterId);
        req.RequestStart();
    }

    /// <summary>
    /// Does nothing when Data is not a dictionary or has no "changeObject"; otherwise it hands
    /// changeObject to ObjectDataHandler.
    /// </summary>
    private void AddMonsterHandler(HTTPRequest request, HTTPMessage response) {
        Dictionary<string, object> responseData =  ObjectConvert.toDictionary(response.Data, null);
        if (responseData == null) { return; }
        Dictionary<string, object> newData = DictionaryConvert.dictionaryValue<string, object>(responseData, "changeObject", null);
        if (newData != null) {
            ObjectDataHandler.Instance.SetObjects(newData);
        }
    }

    /// <summary>
    /// Wraps one monster as {"monsters": {instanceId: userData}} so it takes the same path as a
    /// batch. userData must carry "instanceId", because Dictionary.Add throws on a null key.
    /// </summary>
    public void UpdateMonsterData(Dictionary<string, object> userData) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        Dictionary<string, object> monsters = new Dictionary<string, object>();
        string instanceId = DictionaryConvert.stringValue(userData, "instanceId", null);
        monsters.Add(instanceId, userData);
        data.Add("monsters", monsters);
        this.BatchUpdateMonsterData(data);
    }

    /// <summary>
    /// Storage and the instance list are updated first, then the team fix runs, then the two
    /// notifications fire, so listeners read updated data.
    /// </summary>
    public void BatchUpdateMonsterData(Dictionary<string, object> data) {
        this.DataBaseBatchUpdata(data);

        // 战斗组队修正
        BattlePrepareDataHandler.Instance.FixBattleTeamData();
        // 通知怪物数据刷新
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("ReloadMonsterDataNotification");
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("CheckMonsterStatusNotification");
    }

    /// <summary>
    /// Scans the raw config by each entry's "monsterId" field rather than by map key. It returns
    /// the raw dictionary, or null when there is no match or no config.
    /// </summary>
    public Dictionary<string, object> GetMonsterConfig(int monsterId) 
    {
        Dictionary<string, object> configs = this.DataBaseGetMonsterConfigs("config");
        if (configs != null ) {
            foreach (KeyValuePair<string, object> item in configs)
            {
                Dictionary<string, object> monster = ObjectConvert.toDictionary(item.Value, null);
                int configMonsterId = DictionaryConvert.intValue<String, object>(monster, "monsterId", 0);
                if (configMonsterId == monsterId) 
                {
                    return monster;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Takes only the first config for the skill and level. "followAttack" is checked before
    /// "propSkill", and each reads trigger.cooldown from the list's first element. It returns 0
    /// when neither key exists or no config is found.
    /// </summary>
    public float GetMonsterSkillCoolDown(int skillId, int skillLevel) {
        List<object> skillConfigs = MonsterSkillDataHandler.Instance.GetMonsterSkillConfig(skillId, skillLevel);
        Common.Log("skillConfigs " + JsonParse.SerializeObject(skillConfigs));
        if (skillConfigs.Count > 0) {
            Dictionary<string, object> skillConfig = ObjectConvert.toDictionary(skillConfigs[0], null);
            Dictionary<string, object> skillData = DictionaryConvert.dictionaryValue<string, object>(skillConfig, "skillConfig", null);
            if (DictionaryConvert.containsKey<String, object>(skillData, "followAttack"))
            {
                List<object> followAttack = DictionaryConvert.listValue<object>(skillData, "followAttack", null);
                Dictionary<string, object> followData = ObjectConvert.toDictionary(followAttack[0], null);
                Dictionary<string, object> trigger = DictionaryConvert.dictionaryValue<string, object>(followData, "trigger", null);
                return DictionaryConvert.floatValue<String, object>(trigger, "cooldown", 0.0f);
            }
            else if (DictionaryConvert.containsKey<String, object>(skillData, "propSkill"))
            {
                List<object> followAttack = DictionaryConvert.listValue<object>(skillData, "propSkill", null);
                Dictionary<string, object> followData = ObjectConvert.toDictionary(followAttack[0], null);
                Dictionary<string, object> trigger = DictionaryConvert.dictionaryValue<string, object>(followData, "trigger", null);
                return DictionaryConvert.floatValue<String, object>(trigger, "cooldown", 0.0f);
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// Linear search of the templates; returns the first match or null.
    /// </summary>
    public MonsterData GetMonsterData(int monsterId) 
    {
        MonsterData retMonster = null;
        foreach (MonsterData item in _monsterDatas)
        {
            if (item.monsterId == monsterId)
            {
                retMonster = item;
                break;
            }
        }
        return retMonster;
    }

    /// <summary>
    /// Linear search of the owned instances; returns the first match or null.
    /// </summary>
    public MonsterInstanceData GetMonsterInstanceData(int instanceId) {
        MonsterInstanceData retMonster = null;
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            if (item.instanceId == instanceId)
            {
                retMonster = item;
                break;
            }
        }
        return retMonster;
    }

    /// <summary>
    /// Among instances of monsterId, returns the one with the highest instanceId, or null if there
    /// are none.
    /// </summary>
    public MonsterInstanceData GetMonsterInstanceDataWithNewMonsterId(int monsterId) {
        List<MonsterInstanceData> monsterInstanceDatas = this._monsterInstanceDatas.FindAll(delegate(MonsterInstanceData x)
        {
            return x.monsterId == monsterId;
        });
        monsterInstanceDatas.Sort(delegate(MonsterInstanceData x, MonsterInstanceData y) {
            // Negating CompareTo sorts descending: ids 5, 12, 8 become 12, 8, 5, so 12 is
            // returned.
            return -x.instanceId.CompareTo(y.instanceId);
        });
        if (monsterInstanceDatas.Count > 0) 
        {
            return ListConvert.objectValue(monsterInstanceDatas, 0);
        }
        return null;
    }

    private MonsterInstanceData CreateMonsterInstanceData(Dictionary<string, object> userMonster) {
        MonsterInstanceData monster = new MonsterInstanceData();
        monster.ReloadData(userMonster);
        return monster;
    }

    /// <summary>
    /// Upserts by "instanceId", which is 0 when missing. An existing object is reloaded in place,
    /// so references to it held elsewhere see the new values.
    /// </summary>
    public MonsterInstanceData AddMonsterInstanceData(Dictionary<string, object> userMonster) {
        int instanceId = DictionaryConvert.intValue<string, object>(userMonster, "instanceId", 0);
        MonsterInstanceData monster = this.GetMonsterInstanceData(instanceId);
        if (monster != null) {
            monster.ReloadData(userMonster);
        } else {
            monster = this.CreateMonsterInstanceData(userMonster);
            this._monsterInstanceDatas.Add(monster);
        }
        return monster;
    }

    /// <summary>
    /// Storage deletion reloads the list when something was removed. Both notifications are posted
    /// even if no id matched.
    /// </summary>
    public void BatchDelMonsterInstanceData(List<object> instanceIds) {
        this.DataBaseBatchDelMonsterInstanceData(instanceIds);
        // 通知怪物数据刷新
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("ReloadMonsterDataNotification");
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("CheckMonsterStatusNotification");
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by callers alter this handler's state.
    /// </summary>
    public List<MonsterInstanceData> GetMonsterInstanceList()
    {
        return this._monsterInstanceDatas;
    }

    /// <summary>
    /// Orders monsters for display in one mode. Team members of modelType come first, by team index
    /// ascending. All others follow, including fostered team members, sorted by grade and then by
    /// level.
    /// </summary>
    public List<MonsterInstanceData> GetSortMonsterInstanceList(string modelType)
    {
        List<MonsterInstanceData> retList = new List<MonsterInstanceData>();
        List<MonsterInstanceData> teamList = new List<MonsterInstanceData>();
        List<MonsterInstanceData> spareList = new List<MonsterInstanceData>();
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            bool isFosterage = FosterageDataHandler.Instance.IsFosteredMonster(item.instanceId);
            int teamIndex = BattlePrepareDataHandler.Instance.CheckInBattleTeam(modelType, "monsters", item.instanceId);
            // A fostered monster goes to the spare list even if it is on the team.
            if (teamIndex != IC.NotFound && isFosterage == false)
            {
                teamList.Add(item);
            }
            else 
            {
                spareList.Add(item);
            }
        }
        // The team index is looked up again on every comparison instead of being cached from the
        // loop above.
        teamList.Sort(delegate(MonsterInstanceData x, MonsterInstanceData y) {
            int xInTeam = BattlePrepareDataHandler.Instance.CheckInBattleTeam(modelType, "monsters", x.instanceId);
            int yInTeam = BattlePrepareDataHandler.Instance.CheckInBattleTeam(modelType, "monsters", y.instanceId);
            if (xInTeam > yInTeam)
            {
                return 1;
            }
            else if (xInTeam < yInTeam) 
            {
                return -1;
            }
            return 0;
        });
        this.GradeLevelFuelSortList(spareList);

        // 构建返回结果
        foreach (MonsterInstanceData item in teamList)
        {
            retList.Add(item);
        }
        foreach (MonsterInstanceData item in spareList) 
        {
            retList.Add(item);
        }
        return retList;
    }

    /// <summary>
    /// Sorts by grade descending, then by level descending. For example, (g2,l5), (g3,l1), (g2,l9)
    /// become (g3,l1), (g2,l9), (g2,l5).
    /// </summary>
    private void GradeLevelFuelSortList(List<MonsterInstanceData> monsters) 
    {
        monsters.Sort(delegate(MonsterInstanceData x, MonsterInstanceData y) {
            if (x.grade > y.grade) {
                return -1;
            } else if (x.grade < y.grade) {
                return 1;
            } else if (x.level > y.level) {
                return -1;
            } else if (x.level < y.level) {
                return 1;
            }
            return 0;
        });
    }

    /// <summary>
    /// Lists monsters that can be fed to the target. The target itself, monsters on a team in any
    /// mode, and fostered monsters are excluded. When the target is at max level but its skill is
    /// not, only monsters with the same monsterId qualify. The result is sorted by addExp, highest
    /// first.
    /// </summary>
    public List<MonsterInstanceData> GetMonsterInstanceListWithAddExp(int instanceId, bool isMaxLevel, bool isSkillMaxLevel) {
        bool limit = isMaxLevel && !isSkillMaxLevel;
        List<MonsterInstanceData> retList = new List<MonsterInstanceData>();
        MonsterInstanceData currentMonster = this.GetMonsterInstanceData(instanceId);
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            if (item.instanceId != instanceId) 
            {
                int teamIndex = BattlePrepareDataHandler.Instance.CheckInAllModelTeam("monsters", item.instanceId);
                bool isFosterage = FosterageDataHandler.Instance.IsFosteredMonster(item.instanceId);
                if (limit)
                {
                    // currentMonster is null for an unknown instanceId, so in the limited case
                    // instanceId must exist or this line throws once another instance is checked.
                    if (item.monsterId == currentMonster.monsterId && teamIndex == IC.NotFound && !isFosterage)
                    {
                        retList.Add(item);
                    }
                }
                else 
                {
                    if (teamIndex == IC.NotFound && !isFosterage)
                    {
                        retList.Add(item);
                    }
                }
            }
        }
        retList.Sort(delegate(MonsterInstanceData x, MonsterInstanceData y) {
            if (x.addExp > y.addExp)
            {
                return -1;
            }
            else if (x.addExp < y.addExp) 
            {
                return 1;
            }
            return 0;
        });
        return retList;
    }

    /// <summary>
    /// Instances of monsterId that are free, meaning in no team of any mode and not fostered.
    /// </summary>
    public List<MonsterInstanceData> GetMonsterInstanceWithMonsterId(int monsterId) {
        List<MonsterInstanceData> retList = new List<MonsterInstanceData>();
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            if (item.monsterId == monsterId)
            {
                int teamIndex = BattlePrepareDataHandler.Instance.CheckInAllModelTeam("monsters", item.instanceId);
                bool isFosterage = FosterageDataHandler.Instance.IsFosteredMonster(item.instanceId);
                if (teamIndex == IC.NotFound && !isFosterage)
                {
                    retList.Add(item);
                }
            }
        }

        return retList;
    }

    /// <summary>
    /// Every instance of monsterId, with no team or fostering filter.
    /// </summary>
    public List<MonsterInstanceData> GetMonsterInstanceWithMonsterId1(int monsterId) {
        List<MonsterInstanceData> retList = new List<MonsterInstanceData>();
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            if (item.monsterId == monsterId)
            {
                retList.Add(item);
            }
        }

        return retList;
    }

    /// <summary>
    /// Upgrade material for the target: other free instances of the same grade, sorted by addExp
    /// from highest to lowest. instanceId must exist, because currentMonster is dereferenced
    /// without a check.
    /// </summary>
    public List<MonsterInstanceData> GetMonsterInstanceListWithUpgrade(int instanceId) {
        List<MonsterInstanceData> retList = new List<MonsterInstanceData>();
        MonsterInstanceData currentMonster = this.GetMonsterInstanceData(instanceId);
        foreach (MonsterInstanceData item in this._monsterInstanceDatas)
        {
            if (item.instanceId != currentMonster.instanceId && item.grade == currentMonster.grade)
            {
                int teamIndex = BattlePrepareDataHandler.Instance.CheckInAllModelTeam("monsters", item.instanceId);
                bool isFosterage = FosterageDataHandler.Instance.IsFosteredMonster(item.instanceId);
                if (teamIndex == IC.NotFound && !isFosterage)
                {
                    retList.Add(item);
                }
            }
        }
        retList.Sort(delegate(MonsterInstanceData x, MonsterInstanceData y) {
            if (x.addExp > y.addExp)
            {
                return -1;
            }
            else if (x.addExp < y.addExp) 
            {
                return 1;
            }
            return 0;
        });
        return retList;
    }


    public List<MonsterData> GetMonsterList()
    {
        return this._monsterDatas;
    }

    /// <summary>
    /// Resets and then reloads user data through the base class; the instance list is rebuilt only
    /// if that path calls OnLoadUserData.
    /// </summary>
    public void CleanUpMonsterData() {
        this.InitUserData();
        this.ReloadUserData();
    }

    /// <summary>
    /// Returns the stored "monsters" map and attaches an empty one when it is missing, so callers
    /// can always write into the map that gets saved.
    /// </summary>
    private Dictionary<string, object> DataBaseGetUserData() {
        Dictionary<string, object> userTable = ObjectConvert.toDictionary(_userData, null);
        Dictionary<string, object> monsters = DictionaryConvert.dictionaryValue<string, object>(userTable, "monsters", null);
        if (monsters == null) {
            monsters = new Dictionary<string, object>();
            _userData["monsters"] = monsters;
        }
        return monsters;
    }

    public Dictionary<string, object> DataBaseGetUserData(int instanceId) {
        Dictionary<string, object> monsters = this.DataBaseGetUserData();
        // Instance ids are stored as string keys, so the id is converted before the lookup;
        // returns null when absent.
        return DictionaryConvert.dictionaryValue<string, object>(monsters, ObjectConvert.toString(instanceId, null), null);
    }

    private Dictionary<string, object> DataBaseGetMonsterConfigs(string key) 
    {
        Dictionary<string, object> monstersConfigs = null;
        // Returns null for a null key or a key missing from _config.
        if (key != null && _config.ContainsKey(key)) 
        {
            monstersConfigs = ObjectConvert.toDictionary(_config[key], null);
        }
        return monstersConfigs;
    }

    /// <summary>
    /// grade and level are 1-based. Grade 2, level 3 reads expConfig[1].levels[2].exp, and a value
    /// outside the lists' range throws.
    /// </summary>
    public int DataBaseGetAddExp(int grade, int level) {
        List<object> expConfig = DictionaryConvert.listValue<string, object>(_config, "expConfig", null);
        Dictionary<string, object> gradeConfig = ObjectConvert.toDictionary(expConfig[grade - 1], null);
        List<object> levelConfigs = DictionaryConvert.listValue<string, object>(gradeConfig, "levels", null);
        Dictionary<string, object> levelConfig = ObjectConvert.toDictionary(levelConfigs[level - 1], null);
        return DictionaryConvert.intValue<string, object>(levelConfig, "exp", 0);
    }

    /// <summary>
    /// Same 1-based path as DataBaseGetAddExp, but reads cost.count of the level entry.
    /// </summary>
    public int DataBaseGetCostGold(int grade, int level) {
        List<object> expConfig = DictionaryConvert.listValue<string, object>(_config, "expConfig", null);
        Dictionary<string, object> gradeConfig = ObjectConvert.toDictionary(expConfig[grade - 1], null);
        List<object> levelConfigs = DictionaryConvert.listValue<string, object>(gradeConfig, "levels", null);
        Dictionary<string, object> levelConfig = ObjectConvert.toDictionary(levelConfigs[level - 1], null);
        Dictionary<string, object> cost = DictionaryConvert.dictionaryValue<string, object>(levelConfig, "cost", null);
        return DictionaryConvert.intValue<string, object>(cost, "count", 0);
    }

    /// <summary>
    /// Reads cost.count of gradeConfig[grade - 1]; grade is 1-based.
    /// </summary>
    public int DataBaseGetUpgradeCostGold(int grade) {
        List<object> expConfig = DictionaryConvert.listValue<string, object>(_config, "gradeConfig", null);
        Dictionary<string, object> gradeConfig = ObjectConvert.toDictionary(expConfig[grade - 1], null);
        Dictionary<string, object> cost = DictionaryConvert.dictionaryValue<string, object>(gradeConfig, "cost", null);
        return DictionaryConvert.intValue<string, object>(cost, "count", 0);
    }

    /// <summary>
    /// Writes each monster into the stored map under its instanceId string and upserts the
    /// in-memory list. It then saves the map and always posts MonsterAddPopupNotification.
    /// </summary>
    private void DataBaseBatchUpdata(Dictionary<string, object> data) 
    {
        Dictionary<string, object> userData = new Dictionary<string, object>();
        Dictionary<string, object> currentList = this.DataBaseGetUserData();

        Dictionary<string, object> monsters = DictionaryConvert.dictionaryValue<string, object>(data, "monsters", null);
        if (monsters == null) { monsters = new Dictionary<string, object>(); }
        foreach (KeyValuePair<string, object> item in monsters)
        {
            var monster = ObjectConvert.toDictionary(item.Value, null);
            int instanceId = DictionaryConvert.intValue<string, object>(monster, "instanceId", 0);
            // Add throws on an existing key, so new ids use Add and known ids replace their value
            // through the indexer.
            Dictionary<string, object> oldMonster = this.DataBaseGetUserData(instanceId);
            if (oldMonster == null) 
            {
                currentList.Add(ObjectConvert.toString(instanceId, null), monster);
            }
            else 
            {
                currentList[ObjectConvert.toString(instanceId, null)] = monster;
            }
            // Checked before AddMonsterInstanceData, which would otherwise always find the
            // instance. When several new monsters arrive, only the last id stays in userData.
            MonsterInstanceData instance = this.GetMonsterInstanceData(instanceId);
            if (instance == null) {
                userData["instanceId"] = instanceId;
            }
            this.AddMonsterInstanceData(monster);
        }
        
        this.SetUserData("monsters", currentList);
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("MonsterAddPopupNotification", null, userData);
    }

    public Dictionary<string, object> DataBaseGetLevelConfig(int monsterId, int grade, int level = 0) {
        Dictionary<string, object> configs = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);
        // Template entries are keyed by monsterId as a string, and "levelConfig" is a list with
        // one entry per grade.
        List<object> gradeConfigs = DictionaryConvert.listValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(configs, ObjectConvert.toString(monsterId, null), null), "levelConfig", null);
        if (gradeConfigs == null)
        {
            // Only logs; the lookups below still run with a null list.
            Debug.Log("DataBaseGetLevelConfig error monsterId " + monsterId);
        }
        Dictionary<string, object> gradeConfig = ListConvert.dictionaryValue<object>(gradeConfigs, grade - 1);
        // level 0 returns the whole grade entry; otherwise levels[level - 1] is returned, so level
        // is 1-based.
        if (level == 0) {
            return gradeConfig;
        }
        List<object> levels = DictionaryConvert.listValue<string, object>(gradeConfig, "levels", null);
        Dictionary<string, object> levelConfig = ListConvert.dictionaryValue<object>(levels, level - 1);
        return levelConfig;
    }

    private void DataBaseBatchDelMonsterInstanceData(List<object> instanceIds) {
        Dictionary<string, object> currentList = this.DataBaseGetUserData();
        bool needSave = false;
        for (int i = 0; i < instanceIds.Count; i++)
        {
            // Ids arrive as objects, often from JSON, and are converted to strings to match the
            // map keys.
            string key = ObjectConvert.toString(instanceIds[i], null);
            if (currentList.ContainsKey(key))
            {
                currentList.Remove(key);
                needSave = true;
            }
        }
        
        // Saves and rebuilds the instance list only when at least one key was removed.
        if (needSave) 
        {
            this.SetUserData("monsters", currentList);
            this.OnLoadUserData();
        }
    }

    public void WebUpgradeExp(int instanceId, List<object> monsterList) {
        WebSocketRequest req = new WebSocketRequest(MonsterDataHandler.WebSocketModuleMonster, "upgradeExp", new OnResponse(this.WebHandlerUpgradeExp));
        req.SetParams("instanceId", instanceId);
        // The list is sent as a JSON string and read back from request.Params in the handler to
        // know which monsters were consumed.
        req.SetParams("monsterList", JsonParse.SerializeObject(monsterList));
        req.RequestStart();
    }

    private void WebHandlerUpgradeExp(HTTPRequest request, HTTPMessage response) {
        // A server error leaves local data untouched and posts no notification.
        if (response.ErrorCode != ServerErrorCode.NoError) {
            return;
        }
        Dictionary<string, object> responseData = ObjectConvert.toDictionary(response.Data, null);
        string monsterListJson = DictionaryConvert.stringValue<string, object>(request.Params, "monsterList", null);
        List<object> monsterList = JsonParse.DeserializeObject<List<object>>(monsterListJson);
        // The consumed monsters are deleted locally, then changeObject is applied and the end
        // notification is posted.
        DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.BatchDelMonsterInstanceData(monsterList);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue<string, object>(responseData, "changeObject", null);
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("MonsterUpgradeLevelEndNotification");
    }

    public void WebUpgradeGrade(int instanceId, List<object> monsterList) {
        WebSocketRequest req = new WebSocketRequest(MonsterDataHandler.WebSocketModuleMonster, "upgradeGrade", new OnResponse(this.WebHandlerUpgradeGrade));
        req.SetParams("instanceId", instanceId);
        req.SetParams("monsterList", JsonParse.SerializeObject(monsterList));
        req.RequestStart();
    }

    /// <summary>
    /// Same flow as WebHandlerUpgradeExp, but it posts MonsterUpgradeEndNotification when done.
    /// </summary>
    private void WebHandlerUpgradeGrade(HTTPRequest request, HTTPMessage response) {
        if (response.ErrorCode != ServerErrorCode.NoError) {
            return;
        }
        Dictionary<string, object> responseData = ObjectConvert.toDictionary(response.Data, null);
        string monsterListJson = DictionaryConvert.stringValue<string, object>(request.Params, "monsterList", null);
        List<object> monsterList = JsonParse.DeserializeObject<List<object>>(monsterListJson);
        DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.BatchDelMonsterInstanceData(monsterList);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue<string, object>(responseData, "changeObject", null);
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("MonsterUpgradeEndNotification");
    }
}
