/*
 * Loads the stage list from stage.json and turns each entry into a StageData of normal type.
 * Before a battle, allocConfig(stageId) fills the per-battle table fields by merging shared JSON
 * files with stage-specific ones. The lookup methods, mostly the luaCall ones, index into those
 * fields, so they need allocConfig to have run first; until then the fields are null. Boss configs
 * are built lazily through luaCallGetBossConfig, luaCallGetBossConfigByWeek and getBossConfig, and
 * cached in _bossConfigs. deallocConfig drops the tables and that cache together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds stage list plus per-battle config tables that are loaded on demand and released after
/// battle.
/// </summary>
sealed class StageDataHandler : DataHandler<StageDataHandler, Dictionary<string, object>>
{
    /// <summary>
    /// Cleared and refilled in OnLoadConfig, so a config reload replaces the stages instead of
    /// appending duplicates.
    /// </summary>
    List<StageData> _stageList;

    Dictionary<string, object> _groupConfig;
    Dictionary<string, object> _waveConfig;
    /// <summary>
    /// Two-level cache of resolved boss configs, keyed by week and then by boss id; week 0 holds
    /// the base configs.
    /// </summary>
    Dictionary<int, Dictionary<string, Dictionary<string, object>>> _bossConfigs;
    Dictionary<string, object> _stageLevelConfig;
    Dictionary<string, object> _stageScoreConfig;
    Dictionary<string, object> _stageScoreRateConfig;
    Dictionary<string, object> _stageExtraWaveConfig;
    Dictionary<string, object> _stageHealthConfig;
    Dictionary<string, object> _stageRoundConfig;
    Dictionary<string, object> _stageEnemyConfig;
    Dictionary<string, object> _stagePropConfig;
    Dictionary<string, object> _bossConfig;
    Dictionary<string, object> _extendBossConfig;

    /// <summary>
    /// Shared guard between allocConfig and deallocConfig, so each only acts once per alloc/dealloc
    /// pair.
    /// </summary>
    bool _isInitConfig;

    public StageDataHandler()
    {
        _tableName = "stage";
        _stageList = new List<StageData>();
        _bossConfigs = new Dictionary<int, Dictionary<string, Dictionary<string, object>>>();
        LoadConfig();
    }
    protected override void OnLoadConfig()
    {
        _stageList.Clear();
        // The root of stage.json must be a list whose elements are dictionaries; reloadList casts
        // each one.
        _stageList.AddRange(reloadList(LoadConfig<List<object>>("stage.json")));
    }
    public List<StageData> StageList
    {
        get { return _stageList; }
    }
    /// <summary>
    /// Loads once until deallocConfig; a second call with a different stageId keeps the first
    /// stage's tables.
    /// </summary>
    public void allocConfig(int stageId)
    {
        if (_isInitConfig) { return; }
        _isInitConfig = true;

        // Later files override earlier keys, so stage-specific files win over shared ones.
        _groupConfig = allocConfig(new string[] { "group.json", "groupChapter1.json", string.Format("group{0}.json", stageId) });
        _waveConfig = allocConfig(new string[] { "wave.json", string.Format("wave{0}.json", stageId) });
        _stageLevelConfig = allocConfig(new string[] { "stageLevel.json", string.Format("stageLevel{0}.json", stageId) });
        _stageScoreConfig = allocConfig(new string[] { "stageScore.json", string.Format("stageScore{0}.json", stageId) });
        // The score-rate table has no per-stage file, so every stage uses the same shared table.
        _stageScoreRateConfig = allocConfig(new string[] { "stageScoreRate.json" });
        _stageExtraWaveConfig = allocConfig(new string[] { "stageExtraWave.json", string.Format("stageExtraWave{0}.json", stageId) });
        _stageHealthConfig = allocConfig(new string[] { "stageHealth.json", string.Format("stageHealth{0}.json", stageId) });
        _stageRoundConfig = allocConfig(new string[] { "stageRound.json", string.Format("stageRound{0}.json", stageId) });
        _stageEnemyConfig = allocConfig(new string[] { "stageEnemy.json", string.Format("stageEnemy{0}.json", stageId) });
        _stagePropConfig = allocConfig(new string[] { "stageProp.json", string.Format("stageProp{0}.json", stageId) });
        // 按照 round, wave 排序 stage health config
        foreach (object healthConfig in _stageHealthConfig.Values)
        {
            List<object> healthRows = healthConfig.toList();
            healthRows.Sort((x, y) =>
            {
                
                Dictionary<string, object> d1 = x.toDictionary();
                Dictionary<string, object> d2 = y.toDictionary();
                int r1 = d1.intValue("round");
                int r2 = d2.intValue("round");
                int w1 = d1.intValue("wave");
                int w2 = d2.intValue("wave");
                // Round is compared first and wave only breaks ties. For example, (round 1, wave
                // 3) sorts before (round 2, wave 1), and (1, 1) sorts before (1, 3).
                if (r1.CompareTo(r2) != 0)
                {
                   return r1.CompareTo(r2);
                }
                return w1.CompareTo(w2);
            });
        }
        // Boss tables load after the health sort; order among tables has no dependency.
        _bossConfig = allocConfig(new string[] { "boss.json", string.Format("boss{0}.json", stageId) });
        _extendBossConfig = allocConfig(new string[] { "extendBoss.json", string.Format("extendBoss{0}.json", stageId) });
    }
     /// <summary>
     /// Missing files are skipped, so a stage without its own file just uses the shared one.
     /// </summary>
     Dictionary<string, object> allocConfig(string[] jsons)
    {
        Dictionary<string, object> target = new Dictionary<string, object>();
        foreach (string url in jsons)
        {
            Dictionary<string, object> config = LoadConfig<Dictionary<string, object>>(url);
            if (config == null) { continue; }
            // Each file is merged into one fresh dictionary, so the returned table belongs to this
            // handler and is not the loaded file object.
            target.addEntriesFromDictionary(config);
        }

        return target;
    }
    /// <summary>
    /// Clears cached boss configs along with tables so the next stage re-resolves bosses.
    /// </summary>
    public void deallocConfig()
    {
        if (!_isInitConfig) { return; }
        _isInitConfig = false;

        // The boss cache is built from _bossConfig and _extendBossConfig, so it is cleared
        // together with them. Otherwise the next stage could get bosses resolved for this one.
        _bossConfigs.Clear();

        _groupConfig = null;
        _waveConfig = null;
        _stageLevelConfig = null;
        _stageScoreConfig = null;
        _stageScoreRateConfig = null;
        _stageExtraWaveConfig = null;
        _stageHealthConfig = null;
        _stageRoundConfig = null;
        _stageEnemyConfig = null;
        _stagePropConfig = null;
        _bossConfig = null;
        _extendBossConfig = null;

        // Forces a collection right after the references are dropped, so the released tables can
        // be reclaimed at this point.
        GC.Collect();
    }
     List<StageData> reloadList(List<object> stageConfigs)
    {
        List<StageData> target = new List<StageData>();
        // Each stageConfigs element must be a dictionary or the foreach cast throws.
        foreach (Dictionary<string, object> stageConfig in stageConfigs)
        {
            // Every stage read from stage.json is tagged StageType.Normal here.
            StageData data = createData(stageConfig, StageType.Normal);
            target.Add(data);
        }
        return target;
    }
     StageData createData(Dictionary<string, object> data, string type)
    {
        // The keys room, heroRevive and redefine are read with the indexer, so a stage entry
        // missing any of them throws KeyNotFoundException. fuel is read through dictionaryValue
        // instead.
        return new StageData() { 
            config = data,
            stageId = data.intValue("id"),
            stageType = type,
            stageName = data.stringValue("name"),
            stageSubType = data.stringValue("subType"),
            roomConfig = (List<object>)data["room"].toList(),
            reviveObj = (Dictionary<string, object>)data["heroRevive"].toDictionary(),
            redefineObj = (Dictionary<string, object>)data["redefine"].toDictionary(),
            fuelObj = (Dictionary<string, object>)data.dictionaryValue<string, object>("fuel") };
    }
    public StageData getStageData(int stageId)
    {
        // A linear scan that returns the first stage with a matching id, or null when none
        // matches.
        for (int i = 0; i < _stageList.Count; i++)
        {
            StageData data = _stageList[i];
            if (data.stageId == stageId) { return data; }
        }
        return null;
    }
    public Dictionary<string, object> getGroupConfigWithGroupId(string groupId)
    {
        // Returns null only when the option bit is set; otherwise a missing key throws from the
        // indexer below.
        if(!_groupConfig.ContainsKey(groupId) && ((int)BattleDataHandler.Instance.option & (int)BattleOption.DebugMode) > 0)
        { 
            Debug.Log("not found group:" + groupId);
            return null; 
        }
        return ObjectConvert.toDictionary(_groupConfig[groupId]);
    }
    public List<object> getStageLevelConfig(string levelId)
    {
        // Follows the same pattern as the group lookup: null is returned only in debug mode, and
        // otherwise a missing level id throws.
        if(!_stageLevelConfig.ContainsKey(levelId) && ((int)BattleDataHandler.Instance.option & (int)BattleOption.DebugMode) > 0)
        { 
            Debug.Log("not found level:" + levelId);
            return null; 
        }
        return ObjectConvert.toList(_stageLevelConfig[levelId]);
    }
    //lua调用C#
    public Dictionary<string, object> luaCallGetBossConfig(string bossId, int week)
    {
        Dictionary<string, object> bossConfig = luaCallGetBossConfigByWeek(bossId, week);
        // Example: for week 5 and boss b1 with no week-5 config, the base week-0 config is fetched
        // and then stored under week 5. Later calls for that week hit the cache directly.
        if(bossConfig != null || week == 0) { return bossConfig; }
        //废弃的boss不存储在动态配置里面。
        bossConfig = luaCallGetBossConfigByWeek(bossId, 0);
        // Safe to index because the lookup above always created this week's entry.
        Dictionary<string, Dictionary<string, object>> bossConfigs = _bossConfigs[week];
        bossConfigs[bossId] = bossConfig;
        return bossConfig;
    }
    //lua调用C#
    public Dictionary<string, object> luaCallGetBossConfigByWeek(string bossId, int week)
    {
        // Caches per week then per boss id, so each boss is built once per week until dealloc.
        int serialLive = week;
        // A missing week entry comes back as null here and creates a new, empty bucket for that
        // week.
        Dictionary<string, Dictionary<string, object>> live = _bossConfigs.objectValue<int, Dictionary<string, Dictionary<string, object>>>(serialLive);

        if(live == null)
        {
            live = new Dictionary<string, Dictionary<string, object>>();
            _bossConfigs[serialLive] = live;
        }
        Dictionary<string, object> bossConfig = live.objectValue<string, Dictionary<string, object>>(bossId);

        if(bossConfig != null) { return bossConfig; }

        //实时解析boss
        bossConfig = getBossConfig(bossId, week);
        //如果本期新出的boss需要前置游戏周期的boss的话，需要进行一层判断。
        //废弃的boss不存在与extendBoss  
        if(bossConfig == null || bossConfig.Count == 0)
        {
            // For week 0, an empty result is still cached below. A null result is also stored, but
            // the null check above treats it as a miss, so it is resolved again on the next call.
            // For later weeks nothing is stored and null lets the caller fall back to week 0.
            if(week > 0) { return null; }
        }

        live[bossId] = bossConfig;
        return bossConfig;
    }
    //lua调用C#
    public Dictionary<string, object> luaCallGetWaveConfig(string waveId)
    {
        // Unlike the getters below, there is no null guard, so a null waveId throws from the
        // dictionary indexer.
        return ObjectConvert.toDictionary(_waveConfig[waveId]);
    }
    public Dictionary<string, object> luaCallGetAllWaveConfig()
    {
        // Returns the live merged table itself, so changes a caller makes are seen by later wave
        // lookups until deallocConfig.
        return _waveConfig;
    }
    public Dictionary<string, object> luaCallGetScoreConfig(string scoreId)
    {
        if (scoreId == null) { return null; }
        
        // A null id returns null, but a non-null id that is missing from the table throws from the
        // indexer. The getters below follow the same rule.
        return ObjectConvert.toDictionary(_stageScoreConfig[scoreId]);
    }
    public List<object> luaCallGetScoreRateConfig(string scoreRateId)
    {
        if(scoreRateId == null) { return null; }
        return ObjectConvert.toList(_stageScoreRateConfig[scoreRateId]);
    }
    public List<object> luaCallGetExtraWaveConfig(string extraWaveId)
    {
        if(extraWaveId == null){ return null; }
        return ObjectConvert.toList(_stageExtraWaveConfig[extraWaveId]);
    }
    public List<object> luaCallGetHealthConfig(string healthId)
    {
        if (healthId == null) { return null; }
        return ObjectConvert.toList(_stageHealthConfig[healthId]);
    }
    public Dictionary<string, object> luaCallGetRoundConfig(string roundId)
    {
        if (roundId == null) { return null; }
        return ObjectConvert.toDictionary(_stageRoundConfig[roundId]);
    }
    public Dictionary<string, object> luaCallGetEnemyConfig(string enemyId)
    {
        if (enemyId == null) { return null; }
        // Only logs; a missing key still throws from the indexer.
        if (!_stageEnemyConfig.ContainsKey(enemyId))
        {
            Debug.Log("key not found in stageEnemy config: " + enemyId);
        }
        return ObjectConvert.toDictionary(_stageEnemyConfig[enemyId]);
    }
    public Dictionary<string, object> luaCallGetPropConfig(string propId)
    {
        if (propId == null) { return null; }
        return ObjectConvert.toDictionary(_stagePropConfig[propId]);
    }
    Dictionary<string, object> getExtendBossConfig(string bossId, int week)
    {
        // Looked up with objectValue rather than the indexer, so a boss with no extendBoss entry
        // does not throw here.
        return ObjectConvert.toDictionary(_extendBossConfig.objectValue<string, object>(bossId));
    }
    /// <summary>
    /// An extendBoss entry may point to another boss via originId; its fields override a deep copy
    /// of that boss so the shared table is never changed.
    /// </summary>
    Dictionary<string, object> getBossConfig(string bossId, int week)
    {
        Dictionary<string, object> extendBossConfig = getExtendBossConfig(bossId, week);
        // The merged boss table from allocConfig; it is still null if allocConfig has not run,
        // which the check below reports as not found.
        Dictionary<string, object> bossConfig = _bossConfig;
        string originId = bossId;
        if (extendBossConfig != null && extendBossConfig.ContainsKey("originId"))
        {
            // Example: an extendBoss entry for b7 with originId b2 makes b7 start from a copy of
            // b2's config, with b7's own fields laid over it.
            originId = ObjectConvert.toString(extendBossConfig["originId"]);
        }
        if (bossConfig == null || !bossConfig.ContainsKey(originId))
        { 
            // A missing base boss is only logged, and null is returned to the week lookup, which
            // decides whether that result is cached.
            Debug.LogFormat("log: not found bossId:{0}, week:{1}", originId, week);
            return null; 
        }
        Dictionary<string, object> target = ObjectConvert.toDictionary(bossConfig[originId]).deepCopy();
        // Overlays the extendBoss entry's fields onto the copy. The deep copy from the line above
        // keeps this change out of the shared boss table.
        ObjectConvert.replaceValue(ref target, ref extendBossConfig);
        return target;
    }
}
