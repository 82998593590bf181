/*
 * Builds the runtime model of a battle stage from a config dictionary: its level groups, optional
 * reward and sprint objects, extra waves, and score, score-rate and health tables fetched through
 * StageDataHandler by schema name. Callers construct it, then call finishInit, which builds the
 * user-data key, before reload, which picks the active normal level group and passes that key
 * down. Score, rate and health lookups resolve a config entry on first request and cache the
 * result per time or per level and batch. getCurrentLevelGroup routes the Normal, Reward and
 * Sprint scene types to the matching group, and cleanup releases everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class BattleStageObject
    {
        private Dictionary<string, object> _config;
        private List<BattleLevelGroup> _levelGroups;
        private List<BattleWaveObject> _extraWaveObjects;
        private BattleLevelGroup _currentLevelGroup;
        private string _userDataKey;
        private Dictionary<string, object> _userDataValue;

        /// <summary>
        /// Cache for getScore, keyed by time and then robot index; a cached value may be null.
        /// </summary>
        private Dictionary<int, Dictionary<int, BossStageScoreObject>> _scoreDatas;
        /// <summary>
        /// Cache for getScoreRate, keyed by time.
        /// </summary>
        private Dictionary<int, float> _scoreRateDatas;
        private List<StageScoreObject> _scoreObjs;
        private List<StageScoreRateObject> _scoreRateObjs;   // 分数倍率
        /// <summary>
        /// Cache for getHealthConfig, keyed by level and then batch; a cached value may be null.
        /// </summary>
        private Dictionary<int, Dictionary<int, StageHealthObject>> _healthDatas;
        private List<StageHealthObject> _healthObjs;
        /// <summary>
        /// Holds one inner list per phase entry of the scoreRate schema, in config order.
        /// </summary>
        public List<List<PhaseScoreRateObject>> phaseScoreRateObjs; // 阶段分数倍率

        /// <summary>
        /// initialize sets the min values from the "play" config and sets every max value to
        /// int.MaxValue, so no upper bound applies unless a caller changes these public fields.
        /// </summary>
        public int maxPlayCount;
        public int minPlayCount;
        public int maxPlayWave;
        public int minPlayWave;
        public int maxPlayLevel;
        public int minPlayLevel;
        public float attack;

        public BattleStageObject(Dictionary<string, object> parameters)
        {
            _config = parameters;
            // The config must have a "levelGroups" key; initialize then appends a group for each
            // "level" id not already in this list.
            _levelGroups = ObjectConvert.toList<BattleLevelGroup>(_config["levelGroups"]);
            _extraWaveObjects = new List<BattleWaveObject>();
            _currentLevelGroup = null;
            _scoreDatas = new Dictionary<int, Dictionary<int, BossStageScoreObject>>();
            _scoreRateDatas = new Dictionary<int, float>();
            _scoreObjs = new List<StageScoreObject>();
            _scoreRateObjs = new List<StageScoreRateObject>();
            _healthDatas = new Dictionary<int, Dictionary<int, StageHealthObject>>();
            _healthObjs = new List<StageHealthObject>();
            phaseScoreRateObjs = new List<List<PhaseScoreRateObject>>();
            this.initialize();
        }

        public BattleSprintObject sprintLevelGroup
        {
            get; private set;
        }

        public BattleRewardObject rewardLevelGroup
        {
            get; private set;
        }

        private void initialize()
        {
            // stageRefresh runs here and again at the end of initialize. stageConfig points at
            // this config before any wave objects or level groups are built below.
            DataUtils.Instance.stageRefresh();
            DataUtils.Instance.stageConfig = _config;

            // 玩法相关
            Dictionary<string, object> playConfig = _config.dictionaryValue("play");
            this.minPlayCount = playConfig.intValue("count");
            this.maxPlayCount = int.MaxValue;
            this.minPlayWave = playConfig.intValue("wave");
            this.maxPlayWave = int.MaxValue;
            this.minPlayLevel = playConfig.intValue("round");
            this.maxPlayLevel = int.MaxValue;
            this.attack = _config.floatValue("attack");

            // 关卡在主线
            List<object> levelIds = ObjectConvert.toList(_config["level"]);
            // An id already present is skipped, including one added earlier in this loop, so
            // duplicate ids yield one group. Example: levelGroups ids [a] and level [a, b, b] give
            // groups a and b.
            for (int i = 0; i < levelIds.Count; ++i)
            {
                string levelId = levelIds[i].toString();
                bool contains = false;
                foreach (var group in _levelGroups)
                {
                    if (group.levelGroupId == levelId)
                    {
                        contains = true;
                        break;
                    }
                }
                // 关卡不在主线
                if (!contains)
                {
                    // An id outside levelGroups gets a group built from a config that holds only
                    // that id under "level".
                    Dictionary<string, object> extraLevelGroupConfig = new Dictionary<string, object>(){
                        {"level", levelIds[i]},
                    };
                    BattleLevelGroup group = new BattleLevelGroup(extraLevelGroupConfig);
                    _levelGroups.Add(group);
                }
            }

            // 临时波次
            string extraWave = _config.stringValue("extraWave");
            // A null result means the schema has no extra waves. Each entry needs a "waveId",
            // which is resolved through DataUtils.getWaveObject.
            List<object> extraWaveConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetExtraWaveConfig(extraWave);
            if (extraWaveConfig != null)
            {
                foreach (Dictionary<string, object> waveConfig in extraWaveConfig)
                {
                    string waveId = waveConfig.stringValue("waveId");
                    BattleWaveObject waveObj = DataUtils.Instance.getWaveObject(waveId);
                    _extraWaveObjects.Add(waveObj);
                }
            }
            // 悬赏
            if (_config.ContainsKey("reward"))
            {
                // The reward and sprint objects both receive the whole stage config, not just
                // their own section.
                this.rewardLevelGroup = new BattleRewardObject(_config);
            }
            // 挑战
            if (_config.ContainsKey("sprint"))
            {
                this.sprintLevelGroup = new BattleSprintObject(_config);
            }

            // 分数类型
            string scoreSchema = _config.stringValue("score");
            Dictionary<string, object> scoreConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetScoreConfig(scoreSchema);
            if (scoreConfig != null)
            {
                // 奖励分数
                List<object> allScore = scoreConfig.listValue("score");
                // Each score entry lists the robot indexes it applies to; getScore uses the first
                // entry whose list contains the robot.
                foreach (Dictionary<string, object> score in allScore)
                {
                    StageScoreObject scoreObj = new StageScoreObject();
                    scoreObj.robotIndexes = score.listValue("robotIndex");
                    scoreObj.scoreObj = new BossStageScoreObject();
                    object scoreValue = score.objectValue("score");
                    // A dictionary score is tied to health and has separate base and kill parts;
                    // any other value is read as a flat base score. Example: {base: 10, kill: 50}
                    // sets baseValue 10, kill 50 and relyHealth, while 30 sets baseValue 30 only.
                    if (scoreValue is Dictionary<string, object>)
                    {
                        // 和血量挂钩的积分
                        Dictionary<string, object> scoreDict = (scoreValue as Dictionary<string, object>).toDictionary();
                        scoreObj.scoreObj.baseValue = scoreDict.floatValue("base");
                        scoreObj.scoreObj.kill = scoreDict.floatValue("kill");
                        scoreObj.scoreObj.relyHealth = true;
                    }
                    else
                    {
                        scoreObj.scoreObj.baseValue = scoreValue.toFloat();
                    }
                    _scoreObjs.Add(scoreObj);
                }

                // 分数加成
                List<object> scoreRates = scoreConfig.listValue("rate");
                foreach (Dictionary<string, object> rate in scoreRates)
                {
                    _scoreRateObjs.Add(new StageScoreRateObject(rate));
                }

                // getScoreRate relies on this ascending order by time so it can stop at the first
                // entry later than the requested time.
                _scoreRateObjs.Sort(delegate(StageScoreRateObject x, StageScoreRateObject y)
                {
                    return x.time.CompareTo(y.time);
                });
            }

            // 血量类型
            string healthSchema = _config.stringValue("health", "normal");
            // A missing "health" key falls back to the "normal" schema, unlike "score", which has
            // no default here. The entries keep config order, and getHealthConfig depends on that
            // order.
            List<object> healthConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetHealthConfig(healthSchema);
            if (healthConfig != null)
            {
                foreach (Dictionary<string, object> hp in healthConfig)
                {
                    _healthObjs.Add(new StageHealthObject(hp));
                }
            }

            // A missing "scoreRate" key also falls back to the "normal" schema.
            string scoreRateSchema = _config.stringValue("scoreRate", "normal");
            List<object> scoreRateConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetScoreRateConfig(scoreRateSchema);
            if (scoreRateConfig != null)
            {
                // Each phase is itself a list of rate configs, so the result is a list of lists.
                foreach (List<object> phaseConfig in scoreRateConfig)
                {
                    List<PhaseScoreRateObject> phaseRates = new List<PhaseScoreRateObject>();
                    foreach(Dictionary<string, object> rateConfig in phaseConfig)
                    {
                        phaseRates.Add(new PhaseScoreRateObject(rateConfig));
                    }
                    phaseScoreRateObjs.Add(phaseRates);
                }
            }

            DataUtils.Instance.stageRefresh();
        }

        public void finishInit(Dictionary<string, object> parameters)
        {
            // Every level group is finished before the stage key is built, including groups added
            // for ids outside levelGroups.
            foreach(BattleLevelGroup group in _levelGroups)
            {
                group.finishInit(parameters);
            }

            // parameters must contain stageType, stageId and stage, or the indexer throws
            // KeyNotFoundException. The key joins these values: stageType "boss", stageId 3 and
            // stage 2 give "boss3stage2".
            string stageType = ObjectConvert.toString(parameters["stageType"]);
            int stageId = ObjectConvert.toInt(parameters["stageId"]);
            int stage = ObjectConvert.toInt(parameters["stage"]);
            _userDataKey = string.Format("{0}{1}stage{2}", stageType, stageId, stage);
            _userDataValue = DataUtils.Instance.getUserRoomData(_userDataKey);

            if (this.rewardLevelGroup != null)
            {
                this.rewardLevelGroup.finishInit(parameters);
            }
            if (this.sprintLevelGroup != null)
            {
                this.sprintLevelGroup.finishInit(parameters);
            }
        }

        public void reload(Dictionary<string, object> parameters)
        {
            // 根据关卡组类型，选择配置数据和关卡组
            int userLevelIndex = 0; // 记录进度
            List<object> groupIds = _config.listValue("level");
            int index = userLevelIndex % groupIds.Count;
            string levelGroupId = ObjectConvert.toString(groupIds[index]);
            // The field is reset first so no earlier selection survives. The loop matches on
            // levelGroupId, and initialize made sure a group exists for each "level" id.
            _currentLevelGroup = null;
            foreach (BattleLevelGroup group in _levelGroups)
            {
                if (group.levelGroupId == levelGroupId)
                {
                    this._currentLevelGroup = group;
                    break;
                }
            }
            // The level group gets a copy that carries stageKey and its own index, while the
            // reward and sprint objects get the caller's dictionary unchanged. stageKey comes from
            // finishInit, so finishInit must run first.
            Dictionary<string, object> levelGroupParams = parameters.copy();
            levelGroupParams["stageKey"] = _userDataKey;
            levelGroupParams["levelGroup"] = index;
            this._currentLevelGroup.reload(levelGroupParams);

            // 悬赏
            if (this.rewardLevelGroup != null)
            {
                this.rewardLevelGroup.reload(parameters);
            }
            // 挑战
            if (this.sprintLevelGroup != null)
            {
                this.sprintLevelGroup.reload(parameters);
            }
        }

        /// <summary>
        /// level is a zero-based index into the chosen group's levelObjects and is not
        /// range-checked here, so a value at or past the count throws. The method returns null when
        /// the scene type has no group or the group is empty.
        /// </summary>
        public BattleLevelObject getLevelObject(int level, EnemySceneType sceneType)
        {
            BattleLevelGroup levelGroup = this.getCurrentLevelGroup(sceneType);
            if (levelGroup == null || levelGroup.levelObjects.Count == 0)
            {
                return null;
            }
            return levelGroup.levelObjects[level];
        }

        /// <summary>
        /// Searches the extra waves built in initialize in order; the first matching waveId wins,
        /// and an unknown id returns null.
        /// </summary>
        public Dictionary<string, object> getExtraWaveConfig(string waveId)
        {
            foreach (BattleWaveObject waveObj in _extraWaveObjects)
            {
                if (waveObj.waveId == waveId)
                {
                    return waveObj.getWaveConfig();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for a missing or empty group, matching the null case of getLevelObject.
        /// </summary>
        public int getLevelCount(EnemySceneType sceneType)
        {
            BattleLevelGroup levelGroup = this.getCurrentLevelGroup(sceneType);
            if (levelGroup == null || levelGroup.levelObjects.Count == 0)
            {
                return 0;
            }
            return levelGroup.levelObjects.Count;
        }

        /// <summary>
        /// Reads "duration" from the config on every call.
        /// </summary>
        public float getLimitTime()
        {
            return _config.floatValue("duration");
        }

        public List<BattleLevelGroup> getLevelGroups()
        {
            return _levelGroups;
        }

        /// <summary>
        /// Normal uses the group chosen by reload, so it is null before the first reload. Reward
        /// and Sprint use the first group of those objects, and any other scene type gives null.
        /// </summary>
        public BattleLevelGroup getCurrentLevelGroup(EnemySceneType sceneType = EnemySceneType.Normal)
        {
            BattleLevelGroup group = null;
            if (sceneType == EnemySceneType.Normal)
            {
                group = _currentLevelGroup;
            }
            else if (sceneType == EnemySceneType.Reward)
            {
                group = rewardLevelGroup == null ? null : rewardLevelGroup.currentLevelGroup;
            }
            else if (sceneType == EnemySceneType.Sprint)
            {
                group = sprintLevelGroup == null ? null : sprintLevelGroup.currentLevelGroup;
            }
            return group;
        }

        /// <summary>
        /// Resolves by time and then robot index. The first score entry whose robotIndexes contains
        /// the robot is copied, so setting rate leaves the shared template untouched, and the copy
        /// gets the rate in effect at that time. A robot with no entry caches and returns null, so
        /// later calls skip the search.
        /// </summary>
        public BossStageScoreObject getScore(int robotIndex, int time)
        {
            Dictionary<int, BossStageScoreObject> robotScores;
            if (!_scoreDatas.TryGetValue(time, out robotScores))
            {
                robotScores = new Dictionary<int, BossStageScoreObject>();
                _scoreDatas[time] = robotScores;
            }

            BossStageScoreObject scoreObj;
            if (robotScores.TryGetValue(robotIndex, out scoreObj))
            {
                return scoreObj;
            }

            foreach(StageScoreObject scoreConfig in _scoreObjs)
            {
                if(scoreConfig.robotIndexes.containsInt(robotIndex))
                {
                    scoreObj = scoreConfig.scoreObj.copy() as BossStageScoreObject;
                    break;
                }
            }
            if (scoreObj != null)
            {
                scoreObj.rate = this.getScoreRate(time);
            }
            robotScores[robotIndex] = scoreObj;
            return scoreObj;
        }

        /// <summary>
        /// Keeps the rate of the last entry whose time is at or below the requested time, relying
        /// on the ascending sort from initialize. Example: entries (0, 1.0), (60, 1.5), (120, 2.0)
        /// with time 90 give 1.5. A time earlier than every entry, or an empty list, gives 0.
        /// </summary>
        public float getScoreRate(int time)
        {
            float cachedRate = 0;
            if (_scoreRateDatas.TryGetValue(time, out cachedRate))
            {
                return cachedRate;
            }
            float rate = 0;
            foreach (StageScoreRateObject rateObj in _scoreRateObjs)
            {
                if (rateObj.time <= time)
                {
                    rate = rateObj.rate;
                }
                else
                {
                    break;
                }
            }
            _scoreRateDatas[time] = rate;
            return rate;
        }

        /// <summary>
        /// Walks the health entries in config order and keeps the last one at or before (level,
        /// batch), stopping at the first entry past it. The list must therefore be ordered by level
        /// and then batch. Example: entries (1,1), (1,3), (2,1) with query (1,2) give (1,1); a
        /// query before every entry gives null, which is cached too.
        /// </summary>
        public StageHealthObject getHealthConfig(int level, int batch)
        {
            Dictionary<int, StageHealthObject> batchHealths;
            if (!_healthDatas.TryGetValue(level, out batchHealths))
            {
                batchHealths = new Dictionary<int, StageHealthObject>();
                _healthDatas[level] = batchHealths;
            }

            StageHealthObject healthObj;
            if (batchHealths.TryGetValue(batch, out healthObj))
            {
                return healthObj;
            }

            foreach (StageHealthObject hpObj in _healthObjs)
            {
                if (hpObj.level < level || (hpObj.level == level && hpObj.batch <= batch))
                {
                    healthObj = hpObj;
                }
                else
                {
                    break;
                }
            }
            batchHealths[batch] = healthObj;
            return healthObj;
        }

        public Dictionary<string, object> getBuffConfig(int level)
        {
            return null;
        }

        /// <summary>
        /// Cleans up the sprint and reward objects and drops every collection and the config. The
        /// object cannot be used afterwards, because later calls would reach null fields.
        /// </summary>
        public void cleanup()
        {
            _levelGroups = null;

            _extraWaveObjects.Clear();
            _extraWaveObjects = null;
           
            if (sprintLevelGroup != null)
            {
                sprintLevelGroup.cleanup();
            }
            if (rewardLevelGroup != null)
            {
                rewardLevelGroup.cleanup();
            }
            _currentLevelGroup = null;
            _userDataKey = null;
            _userDataValue = null;

            _scoreDatas.Clear();
            _scoreDatas = null;
            _scoreRateDatas.Clear();
            _scoreRateDatas = null;
            _scoreObjs.Clear();
            _scoreObjs = null;
            _scoreRateObjs.Clear();
            _scoreRateObjs = null;
            _healthDatas.Clear();
            _healthDatas = null;
            _healthObjs.Clear();
            _healthObjs = null;
            phaseScoreRateObjs.Clear();
            phaseScoreRateObjs = null;
            _config = null;
        }
    }
}
