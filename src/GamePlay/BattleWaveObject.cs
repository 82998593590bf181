/*
 * Resolves a wave id into per-week lists of boss configs, plus the wave's mod, pace, element and
 * stay time, using StageDataHandler and DataUtils lookups. The constructor creates an empty list
 * for each week key from 1 to DataUtils.LoopWeek. initialize then fills these lists from the
 * wave's "bossId" list and its "group" entries, adding custom index, boss data and unit data to
 * each boss. getWaveConfig and getBossConfigs read the list for the current week, which the
 * constructor sets to 1.
 */
using GamePlay;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class BattleWaveObject
    {
        /// <summary>
        /// Keyed by week number starting at 1; every key from 1 to LoopWeek exists after
        /// construction.
        /// </summary>
        private Dictionary<int, List<Dictionary<string, object>>> _bossConfigs;

        public int week;

        public BattleWaveObject()
        {
        }

        public BattleWaveObject(Dictionary<string, object> parameters) : this()
        {
            this.week = 1;
            this._bossConfigs = new Dictionary<int, List<Dictionary<string, object>>>();
            for (int i = 0; i < DataUtils.LoopWeek; i++)
            {
                this._bossConfigs[i + 1] = new List<Dictionary<string, object>>();
            }
            // When bit 16384 of the battle handler's option is set, test runs over every wave
            // config before this wave's own initialize.
            if (((int)DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & 16384) > 0)
            {
                this.test();
            }
            this.initialize(parameters);
        }

        public string waveId
        {
            get; private set;
        }

        public int mod
        {
            get; private set;
        }

        public int pace
        {
            get; private set;
        }

        public int element
        {
            get; private set;
        }

        public float stayTime
        {
            get; private set;
        }

        private void initialize(Dictionary<string, object> parameters)
        {
            this.waveId = parameters.stringValue("waveId");
            StageDataHandler handler = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance;
            // A missing config is logged and replaced by an empty dictionary so the reads below
            // can proceed.
            Dictionary<string, object> waveConfig = ObjectConvert.toDictionary(handler.luaCallGetWaveConfig(this.waveId));
            if (waveConfig == null)
            {
                Debug.Log("no config, waveId:" + this.waveId);
                waveConfig = new Dictionary<string, object>();
            }
            // A config that holds "waveId" points to another wave. It is looked up once under that
            // id, with no further redirection.
            if (waveConfig.ContainsKey("waveId"))
            {
                string id = waveConfig["waveId"].toString();
                waveConfig = ObjectConvert.toDictionary(handler.luaCallGetWaveConfig(id));
                this.waveId = id;
            }
            this.getBossConfig(waveConfig.listValue("bossId"));
            this.getGroupBossConfig(waveConfig.listValue("group"));
            this.mod = waveConfig.intValue("mod");
            this.pace = waveConfig.intValue("pace");
            this.element = waveConfig.intValue("element");
            this.stayTime = waveConfig.floatValue("stayTime");
            // A "stayTime" in the parameters overrides the value from the wave config.
            if (parameters.ContainsKey("stayTime"))
            {
                this.stayTime = parameters.floatValue("stayTime");
            }
            // Restores the requested id after any redirection, so the object keeps the id it was
            // asked for. Example: a request for w2 that redirects to w1 still reports w2.
            this.waveId = parameters.stringValue("waveId"); // 波次重复配置的情况
            // Logs each week whose list is still empty; an empty week does not stop construction.
            foreach (var pair in this._bossConfigs)
            {
                List<Dictionary<string, object>> bossConfigs = pair.Value;
                if (bossConfigs.Count == 0)
                {
                    Debug.Log(string.Format("no boss, waveId:{0}, week:{1}", this.waveId, pair.Key));
                }
            }
        }

        /// <summary>
        /// Each boss id is looked up with this.week, which is 1 during construction, for every week
        /// key. Ids with no config are skipped, and results go into the list that
        /// ObjectConvert.toList returns for each week.
        /// </summary>
        private void getBossConfig(List<object> bossIds)
        {
            if (bossIds == null)
            {
                return;
            }
            foreach (var pair in this._bossConfigs)
            {
                List<Dictionary<string, object>> bossConfigs = ObjectConvert.toList<Dictionary<string, object>>(pair.Value);
                foreach (string bossId in bossIds)
                {
                    Dictionary<string, object> bossConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetBossConfig(bossId, this.week);
                    if (bossConfig == null)
                    {
                        continue;
                    }
                    bossConfigs.Add(this.getBossConfig(bossConfig, bossId, null));
                }
            }
        }

        private void getGroupBossConfig(List<object> groups)
        {
            if (groups == null)
            {
                return;
            }
            foreach (Dictionary<string, object> groupConfig in groups)
            {
                // The group lookup also uses DataUtils' current groupIndex and waveIndex, and its
                // result must contain every week key of _bossConfigs.
                Dictionary<int, List<Dictionary<string, object>>> bossIndexes = DataUtils.Instance.getGroupBossConfigs(groupConfig, DataUtils.Instance.groupIndex, this.waveId, DataUtils.Instance.waveIndex);

                foreach (var pair in this._bossConfigs)
                {
                    List<Dictionary<string, object>> allBossConfigs = pair.Value;
                    List<Dictionary<string, object>> bossConfigs = ObjectConvert.toList<Dictionary<string, object>>(bossIndexes[pair.Key]);
                    foreach (Dictionary<string, object> bossConfigIndex in bossConfigs)
                    {
                        // Each entry must carry "bossIndex", which becomes the unit's boss index.
                        Dictionary<string, object> bossConfig = this.getBossConfig(bossConfigIndex, bossConfigIndex["bossIndex"].toString(), groupConfig);
                        allBossConfigs.Add(bossConfig);
                    }
                }
            }
        }

        private Dictionary<string, object> getBossConfig(Dictionary<string, object> bossConfig, string bossIndex, Dictionary<string, object> groupConfig)
        {
            // A new dictionary is built so the keys added below never modify the caller's config.
            bossConfig = new Dictionary<string, object>(bossConfig);
            int customIndex = DataUtils.Instance.customIndex;
            int robotIndex = bossConfig.intValue("robotIndex");
            bossConfig["customIndex"] = customIndex;
            BossData bossData = DataUtils.Instance.getBossData(robotIndex);
            bossConfig["bossData"] = bossData;
            BossUnitData unitData = DataUtils.Instance.getUnitData(bossConfig, bossIndex, robotIndex, customIndex);
            // groupConfig is null for bosses from the plain "bossId" list.
            unitData.extraGroupObj = new BossExtraGroupObject(groupConfig);
            bossConfig["unitData"] = unitData;
            bossConfig["bossIndex"] = bossIndex;
            return bossConfig;
        }

        /// <summary>
        /// Builds the result from the list for the current week.
        /// </summary>
        public Dictionary<string, object> getWaveConfig()
        {
            return new Dictionary<string, object>{
                {"enemy", ListConvert.copy(this._bossConfigs[this.week])},
                {"stayTime", this.stayTime},
                {"waveId", this.waveId},
            };
        }

        public List<Dictionary<string, object>> getBossConfigs()
        {
            return ListConvert.copy(this._bossConfigs[this.week]);
        }

        /// <summary>
        /// 属性对比，返回不同属性的数量(同一波次返回-1)
        /// </summary>
        public int checkProperty(BattleWaveObject waveObj)
        {
            // The result counts differing mod, pace and element, so it ranges from 0 to 3, or is
            // -1 for the same instance. Example: equal mod but different pace and element gives 2.
            // A distinct object with identical values gives 0.
            if (waveObj == this)
            {
                return -1;
            }
            int count = 0;
            if (waveObj.mod != this.mod)
            {
                count += 1;
            }
            if (waveObj.pace != this.pace)
            {
                count += 1;
            }
            if (waveObj.element != this.element)
            {
                count += 1;
            }
            return count;
        }

        /// <summary>
        /// 加载波次
        /// </summary>
        public static void loadWaveObjects(List<object> waveIds, List<BattleWaveObject> waveObjects)
        {
            // Appends to waveObjects without clearing it; each id must be a string.
            foreach (string waveId in waveIds)
            {
                waveObjects.Add(DataUtils.Instance.getWaveObject(waveId));
            }
        }

        /// <summary>
        /// Rebuilds the week lists for every configured wave and logs their boss counts. On return
        /// the lists still hold what the last wave produced.
        /// </summary>
        private void test()
        {
            Debug.Log("test start-----------");
            Dictionary<string, object> allWaveConfig = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetAllWaveConfig();
            foreach (var pair in allWaveConfig)
            {
                foreach (var pair0 in this._bossConfigs)
                {
                    pair0.Value.Clear();
                }
                Dictionary<string, object> waveConfig = ObjectConvert.toDictionary(pair.Value);
                this.getBossConfig(waveConfig.listValue("bossId"));
                this.getGroupBossConfig(waveConfig.listValue("group"));
                foreach (var pair0 in this._bossConfigs)
                {
                    Debug.Log(string.Format("wave:{0}, count:{1}", pair.Key, pair0.Value.Count));
                }
            }
            Debug.Log("test stop-----------");
        }
    }

}
