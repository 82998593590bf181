/*
 * Holds the boss-battle stage state for one battle and answers config queries from the spawning
 * code. preloadWithSource builds the BattleRoomObject once. reloadWithSource then works out stage
 * progress, reloads that room object and empties the DataUtils appear-wave lists. Most getters go
 * from the room's current stage object to a level object, and then to its enemy or prop object, to
 * reach a config. Boss data and the team list come straight from the DataUtils singleton.
 * BossUnitData parses one boss's config into flags, behaviour objects and resource-drop settings.
 * preloadWithSource must run before any method that reads _roomObject.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class BossTeamData
    {
        /// <summary>
        /// Null until preloadWithSource runs; nearly every getter below reads it without a null
        /// check.
        /// </summary>
        private BattleRoomObject _roomObject;
		
        /// <summary>
        /// Holds the keys stageType, stage and battleCount. getProgressInfo hands out this same
        /// instance, so callers see the values written by the latest reload.
        /// </summary>
        private Dictionary<string, object> _stageProgressInfo;
		
        public BattleData battleData;
		
        /// <summary>
        /// Once true, later preloadWithSource calls return early and keep the first room object.
        /// </summary>
        public bool hasPreload;

        public BossTeamData(BattleData battleData)
        {
			_stageProgressInfo = new Dictionary<string, object>();
            this.battleData = battleData;
        }

        public void preloadWithSource(BattleInput battleInput)
        {
            // Guard so the room object is built only once, even when the battle is set up again.
            if (hasPreload) return;
            hasPreload = true;
            _roomObject = new BattleRoomObject(battleInput);
        }
        /// <summary>
        /// Works from this.battleData and its stored input. The appear lists are cleared after the
        /// room reload.
        /// </summary>
        public void reloadWithSource(BattleInput battleInput)
        {
            BattleData battleData = this.battleData;
            reloadByStageData(battleData.stageData, battleData);
            //因为是重用，所以外部数据都得情况，没有这些数据都会无法正常生成
            SingletonData<DataUtils>.Instance.appearBossWaves.Clear();
            SingletonData<DataUtils>.Instance.appearMinionWaves.Clear();
            SingletonData<DataUtils>.Instance.reloadWaveObjectWeek();
        }
        private void reloadByStageData (StageData stageData, BattleData battleData)
        {
			// The progress key comes from the battle type and stage id, so each stage keeps its
			// own saved record in BattleProgressDataHandler.
			string stageType = DataHandler<BattleProgressDataHandler, Dictionary<string, object>>.Instance.getBattleProgressKey(battleData.battleInput.Type, battleData.battleInput.StageId);
			Dictionary<string, object> lastStageProgress = DataHandler<BattleProgressDataHandler, Dictionary<string, object>>.Instance.getStageProgress(stageType);
			// Missing keys read as 0, so a stage with no saved record starts at stage 0 with count
			// 0.
			int battleCount = lastStageProgress.intValue("battleCount", 0);
			int lastStage = lastStageProgress.intValue("stage", 0);
			
			// The room object decides the current stage from the saved record. If it differs from
			// the saved stage, the count starts over. Example: saved stage 3 with count 5 stores
			// battleCount 6 when checkStage returns 3, and stores 1 when it returns 4.
			int stage = _roomObject.checkStage(lastStageProgress);
			if (stage != lastStage)
				battleCount = 0;
			
			// Cleared in place rather than replaced, so references from getProgressInfo stay valid
			// and no keys from an earlier reload are left behind.
			_stageProgressInfo.Clear();
			_stageProgressInfo["stageType"] = stageType;
            _stageProgressInfo["stage"] = stage;
            // The stored count includes the battle now starting.
            _stageProgressInfo["battleCount"] = battleCount + 1;
			
			HeroData heroData = battleData.heroTeamData.currentHeroData;
			List<object> statLevelList = heroData.skinLevels;
			Dictionary<string, object> extraInfo = new Dictionary<string, object>();
			int totalPlayCount = extraInfo.intValue("battleCount", 0);
			int stageCount = extraInfo.intValue("stageLevel", 0);
			// Bundles the hero's skin levels (under "dpsLevels"), the stage data and the battle
			// data for the room object's reload.
			Dictionary<string, object> extraStageInfo = new Dictionary<string, object>();
			extraStageInfo["totalPlayCount"] = totalPlayCount;
			extraStageInfo["dpsLevels"] = statLevelList;
			extraStageInfo["stageData"] = battleData.stageData;
			extraStageInfo["battleData"] = battleData;
			//为每个stage关联heroData属性
			_roomObject.reloadWithSource(extraStageInfo);
        }
        /// <summary>
        /// Passes straight through to the DataUtils singleton, so the result depends on what that
        /// singleton has loaded.
        /// </summary>
        public BossData getBossDataForIndex(int robotIndex)
        {
            return SingletonData<DataUtils>.Instance.getBossDataForIndex(robotIndex);
        }
		
		public BossUnitData getBossUnitData(int robotIndex, string bossIndex, int customIndex)
		{
			return SingletonData<DataUtils>.Instance.getBossUnitData(robotIndex, bossIndex, customIndex);
		}
		
		//enemy自然要通过level和batch获取
        public Dictionary<string, object> getEnemyConfig(int room, int level, int batch, EnemySceneType sceneType = EnemySceneType.Normal)
        {
			// Goes from stage to level (by index and scene type) to enemy object to the wave
			// config for the batch. It returns null when the stage has no such level. The stage
			// object is passed along to the enemy object's lookup.
			BattleStageObject stageObject = _roomObject.getStageObject();
			BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
			if (levelObject == null) return null;
			BattleEnemyObject enemyObject = levelObject.getEnemyObject();
			return enemyObject.getWaveConfig(batch, stageObject);
        }

        /// <summary>
        /// Same path as getEnemyConfig but ends at the level's prop object; null when the level is
        /// missing.
        /// </summary>
        public Dictionary<string, object> getPropConfig(int room, int level, int batch, EnemySceneType sceneType = EnemySceneType.Normal)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
            if (levelObject == null) return null;
            BattlePropObject propObject = levelObject.getPropObject();
            return propObject.getWaveConfig(batch);
        }
		
		/// <summary>
		/// Timed prop waves are looked up by wave id, not by batch; null when the level is missing.
		/// </summary>
		public Dictionary<string, object> getPropTimeConfig(int room, int level, string waveId, EnemySceneType sceneType = EnemySceneType.Normal)
		{
			BattleStageObject stageObject = _roomObject.getStageObject();
			BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
			if (levelObject == null) return null;
			BattlePropObject propObject = levelObject.getPropObject();
			return propObject.getTimeWaveConfig(waveId);
		}

        public Dictionary<string, object> getExtraConfig(string waveId)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            return stageObject.getExtraWaveConfig(waveId); ;
        }

        /// <summary>
        /// Counts only the levels for the given scene type.
        /// </summary>
        public int getMaxLevel(int room, EnemySceneType sceneType = EnemySceneType.Normal)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            int levelCount = stageObject.getLevelCount(sceneType);
            return levelCount;
        }

        /// <summary>
        /// Returns 0 for a missing level, so a loop over batches for that level runs no times.
        /// </summary>
        public int getMaxBatch(int room, int level, EnemySceneType sceneType = EnemySceneType.Normal)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
            if (levelObject == null) return 0;
            BattleEnemyObject enemyObject = levelObject.getEnemyObject();
			return enemyObject.getCount();
        }
		
		/// <summary>
		/// Returns the singleton's list itself, so changes made by the caller show up for every
		/// other user of DataUtils.teamData.
		/// </summary>
		public List<BossData> getTeamData()
		{
			return SingletonData<DataUtils>.Instance.teamData;
		}

        public List<object> getPropObjs(int level, EnemySceneType sceneType = EnemySceneType.Normal)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
            if (levelObject == null) return null;
            BattlePropObject propObject = levelObject.getPropObject();
			return propObject.getObjs();
        }
		
		public Dictionary<string, object> getPropTimeObj(int level, EnemySceneType sceneType = EnemySceneType.Normal)
		{
			BattleStageObject stageObject = _roomObject.getStageObject();
			BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
			if (levelObject == null) return null;
			BattlePropObject propObject = levelObject.getPropObject();
			return propObject.getTimeObj();
		}
		
		public Dictionary<string, object> getBuffObj(int level)
		{
			BattleStageObject stageObject = _roomObject.getStageObject();
			return stageObject.getBuffConfig(level);
		}

        /// <summary>
        /// Empties the singleton's whole appearMinionWaves list.
        /// </summary>
        public void cleanAppearMinions(int level)
        {
            SingletonData<DataUtils>.Instance.appearMinionWaves.Clear();
        }
        public float getLimitTime()
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            return stageObject.getLimitTime();
        }
        public BattleRoomObject getRoomObject()
        {
            return _roomObject;
        }
		
		/// <summary>
		/// Does nothing when the level is not found for the scene type.
		/// </summary>
		public void updateBossEnemeyUserData(int room, int level, int batch, EnemySceneType sceneType = EnemySceneType.Normal)
		{
            BattleStageObject stageObject = _roomObject.getStageObject();
			BattleLevelObject levelObject = stageObject.getLevelObject(level, sceneType);
			if (levelObject == null) return;
			BattleEnemyObject enemyObject = levelObject.getEnemyObject();
			enemyObject.updateBossEnemeyUserData();
		}

        public BossStageScoreObject getEnemyScore(int robotIndex, int time)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            // The score object depends on both the robot index and the time value passed in.
            return stageObject.getScore(robotIndex, time);
        }

        public float getEnemyScoreRate(int time)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            return stageObject.getScoreRate(time);
        }

        public StageHealthObject getEnemyHealthConfig(int level, int batch)
        {
            BattleStageObject stageObject = _roomObject.getStageObject();
            return stageObject.getHealthConfig(level, batch);
        }

		public Dictionary<string, object> getProgressInfo()
		{
			return _stageProgressInfo;
		}

		public BattleLevelGroup getLevelGroup (EnemySceneType sceneType = EnemySceneType.Normal)
		{
			var stageObject = _roomObject.getStageObject();
			// The stage object picks the current level group for the scene type.
			return stageObject.getCurrentLevelGroup(sceneType);
		}

		public void updateRewardLevelGroup()
		{
			var stageObject = _roomObject.getStageObject();
			var rewardLevelGroup = stageObject.rewardLevelGroup;
			// Moves the stage's reward level group on via updateIndex; rewardLevelGroup must be
			// set on the stage object.
			rewardLevelGroup.updateIndex();
		}

		public bool checkSprintLevelGroupExist()
		{
			var stageObject = _roomObject.getStageObject();
			// True only when the current stage object has a sprint level group.
			return (stageObject.sprintLevelGroup != null);
		}
		//当前模式下生命值的最大攻击力
		public float heroLimitAttack()
		{
			var stageObject = _roomObject.getStageObject();
			return stageObject.attack;
		}
		//player phase when mission setting use
		public List<List<PhaseScoreRateObject>> getPhaseScoreRateObjs()
		{
			BattleStageObject stageObject = _roomObject.getStageObject();
			return stageObject.phaseScoreRateObjs;
		}

        /// <summary>
        /// Cleans the room object and drops the battleData reference. _roomObject is still held
        /// afterwards, and hasPreload stays true.
        /// </summary>
        public void cleanup()
        {
            _roomObject.cleanup();
            this.battleData = null;
        }
    }
    /// <summary>
    /// Runtime data for one boss unit. It is built from a config dictionary plus the indices that
    /// place it within the boss team.
    /// </summary>
    public class BossUnitData : BattleUnitData
    {        
		public int customIndex;              //与boss的level和batch对应
		
        public string bossIndex;
		
		public int robotIndex;
		
		/// <summary>
		/// These config properties are set only within this class, in loadData and copy.
		/// </summary>
		public Dictionary<string, object> energyConfig { get; private set; }
		
		public Dictionary<string, object> itemConfig { get; private set; }

		public object goldConfig { get; private set; }

		public object fuelConfig { get; private set; }

		public object shipEnergyConfig { get; private set; }

		public Dictionary<string, object> magnetConfig { get; private set; }

		public Dictionary<string, object> boxItemMissileConfig { get; private set; }
		
		public Dictionary<string, object> boxItemShieldConfig { get; private set; }
		
		public BossStageScoreObject scoreObj;
		
        public List<object> dropScoreConfig;

        /// <summary>
        /// A flag set: loadData ORs in one flag for each resource kind present, so several kinds
        /// can be set together.
        /// </summary>
        public BossResourceType resourceType;

		public BossBasicObject basicObj;
		
		public BossActivateObject activateObj;
		
		public BossDeathObject deathObj;

		public BossExtraGroupObject extraGroupObj;

		public bool isRage;

		//allow player go into this enemy place
		public bool ignoreContactSpace;

		public bool ignoreBullet;
        public BossUnitData()
        {

        }
		/// <summary>
		/// The indices are stored before loadData, so they are already set while the config is
		/// parsed.
		/// </summary>
		public BossUnitData(Dictionary<string, object> bossConfig, string bossIndex, int robotIndex, int customIndex):this()
		{
			this.bossIndex = bossIndex;
			this.robotIndex = robotIndex;
			this.customIndex = customIndex;
			loadData(bossConfig);
		}

		/// <summary>
		/// Relies on base.copy() returning a BossUnitData. Reference members such as scoreObj,
		/// dropScoreConfig and the config objects are shared with the original, not cloned.
		/// </summary>
		public override object copy()
		{
			BossUnitData unitData = base.copy() as BossUnitData;
			unitData.customIndex = customIndex;
			unitData.bossIndex = bossIndex;
			unitData.robotIndex = robotIndex;
			unitData.scoreObj = scoreObj;
			unitData.dropScoreConfig = dropScoreConfig;
			unitData.goldConfig = goldConfig;
			unitData.itemConfig = itemConfig;
			unitData.energyConfig = energyConfig;
			unitData.fuelConfig = fuelConfig;
			unitData.resourceType = resourceType;
			unitData.extraGroupObj = extraGroupObj;
			unitData.basicObj = basicObj;
			unitData.activateObj = activateObj;
			unitData.deathObj = deathObj;
			unitData.isRage = isRage;
			unitData.ignoreContactSpace = ignoreContactSpace;
			unitData.ignoreBullet = ignoreBullet;
			return unitData;
		}
		
		public override void loadData(Dictionary<string, object> config)
		{
			// The base class loads first. The rage flag is read from basicConfig, while the ignore
			// flags come from the raw config.
			base.loadData(config);
			isRage = basicConfig.boolValue("rage", false);
			ignoreContactSpace = config.boolValue("ignoreContactSpace");
			ignoreBullet = config.boolValue("ignoreBullet");
			basicObj = new BossBasicObject(config);
			activateObj = new BossActivateObject(config);
			deathObj = new BossDeathObject(config);
			// Reset before parsing, so flags from an earlier load do not carry over.
			resourceType = BossResourceType.None;
			var resourceConfig = config.dictionaryValue("resource", null);
			// Without a "resource" entry the method returns here, leaving resourceType as None and
			// the drop configs untouched.
			if (resourceConfig == null) return;
            // A non-empty "item" list names weighted choices. One entry is picked by weight, and
            // its "key" names a sibling entry. resourceConfig is then replaced by a dictionary
            // holding only that entry. Example: with gold and fuel choices and gold picked, only
            // gold is parsed, resourceType becomes Gold and dropScoreConfig is null. If the picked
            // key has no sibling entry, the indexer throws.
            if (resourceConfig.ContainsKey("item"))
            {
                var itemList = resourceConfig["item"].toList();
                if (itemList.Count > 0)
                {
                    var itemConfigs = new List<Dictionary<string, object>>();
                    foreach (var item in itemList)
                    {
                        itemConfigs.Add(item.toDictionary());
                    }
                    object picked = GamePlayCommon.getObjectByWeight(itemConfigs);
                    string key = picked.toDictionary()["key"].toString();
                    resourceConfig = new Dictionary<string, object> { [key] = resourceConfig[key] };
                }
            }
			
			// Null when there is no "score" list, including after an item pick has narrowed
			// resourceConfig to another key.
			dropScoreConfig = resourceConfig.listValue("score", null);
            object value;
			if (resourceConfig.TryGetValue("gold", out value))
			{
				goldConfig = value;
				resourceType |= BossResourceType.Gold;
			}
			if (resourceConfig.TryGetValue("energy", out value))
			{
                energyConfig = value.toDictionary();
				resourceType |= BossResourceType.Energy;
			}
			if (resourceConfig.TryGetValue("fuel", out value))
			{
				fuelConfig = value;
				resourceType |= BossResourceType.Fuel;
			}
			if (resourceConfig.TryGetValue("shipEnergy", out value))
			{
				shipEnergyConfig = value;
				resourceType |= BossResourceType.ShipEnergy;
			}
			if (resourceConfig.TryGetValue("magnet", out value))
			{
                magnetConfig = value.toDictionary();
				resourceType |= BossResourceType.Magnet;
			}
			if (resourceConfig.TryGetValue("missile", out value))
			{
                boxItemMissileConfig = value.toDictionary();
				resourceType |= BossResourceType.BoxItemMissile;
			}
			if (resourceConfig.TryGetValue("shield", out value))
			{
                boxItemShieldConfig = value.toDictionary();
				resourceType |= BossResourceType.BoxItemShield;
			}
		}

        /// <summary>
        /// Configured health is scaled as (health * rate + bonus) * attackRate. Example: 100
        /// health, rate 1.5, bonus 20 and attackRate 2 gives 340. A negative configured health
        /// gives float.MaxValue instead. Any other result is floored at 1, so 0 health with no
        /// bonus yields 1.
        /// </summary>
        public void updateHealthByHeroData(HeroData heroData, float rate, float bonus)
        {
            var health = basicConfig.floatValue("health", 0);
            var healthValue = (health * rate + bonus) * heroData.attackRate;
            originHealth = health < 0 ? float.MaxValue : Mathf.Max(healthValue, 1);
            this.health = maxHealth;
			// healthRate leaves out the bonus: it is only rate times the hero's attack rate.
			healthRate = rate * heroData.attackRate;
        }
    }
}
