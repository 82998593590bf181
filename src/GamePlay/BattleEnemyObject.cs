/*
 * Supplies the enemy waves for one level and rescales boss health on each wave it hands out.
 * Subclasses override the ref overload of getWaveConfig to choose the raw wave, and the public
 * overload then applies the health mode. The expected call order is initialize with the enemy
 * config, then finishInit with a "level" entry, then reload with "stageData" plus "battleData" or
 * "dpsLevels", then getWaveConfig. getWaveObject is a shared helper that lets subclasses pick
 * random waves while avoiding recent repeats. cleanup drops both config dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleEnemyObject : NSObject {

		/// <summary>
		/// Copied into each instance's _csvBattleCount during initialize, so changing it affects
		/// only objects initialized afterwards.
		/// </summary>
		public static int CSVBattleCount = 3;

		protected Dictionary<string, object> _config;
		private Dictionary<string, object> _reloadConfig;

		protected int _csvBattleCount;

		private int _level;
		private BattleEnemyUpdateHealthType _updateHealthType;

		public BattleEnemyObject()
		{
		}
		/// <summary>
		/// _config is set before the parameterless initialize runs, because subclass overrides read
		/// it.
		/// </summary>
		public virtual void initialize(Dictionary<string, object> parameters){
			_config = parameters;
			initialize();
		}
		public virtual void initialize(){
			_csvBattleCount = BattleEnemyObject.CSVBattleCount;
		}
		public virtual void finishInit(Dictionary<string, object> parameters){
			// This is a direct unboxing cast, so "level" must hold a boxed int or the cast throws.
			_level = (int)parameters["level"];

			// The health mode is fixed once here from the enemy config and does not change from
			// wave to wave.
			if(_config.ContainsKey("dpsHealth")){
				_updateHealthType = BattleEnemyUpdateHealthType.DPS;
			}else{
				_updateHealthType = BattleEnemyUpdateHealthType.Rate;
			}
		}
		public virtual void reload(Dictionary<string, object> parameters){
			_reloadConfig = parameters;
		}
		/// <summary>
		/// Reads _reloadConfig, so reload must have been called first.
		/// </summary>
		public virtual Dictionary<string, object> getWaveConfig(int batch, BattleStageObject stageObject){
			bool finalWave = false;

			Dictionary<string, object> waveConfig = getWaveConfig(batch, ref finalWave);
			StageData stageData = _reloadConfig["stageData"] as StageData;

			// On event stages of the hero subtype, the final-wave flag is cleared before health
			// scaling.
			if(StringConvert.equals(stageData.stageType, StageType.Event) && StringConvert.equals(stageData.stageSubType, StageSubType.Hero)){
				finalWave = false;
			}

			// A null wave means there is nothing for this batch; it skips scaling and is returned
			// as null.
			if(waveConfig != null)updateHealth(waveConfig, batch, stageObject, finalWave);
			return waveConfig;
		}
		/// <summary>
		/// The base returns null, so a class that does not override this produces no waves.
		/// </summary>
		public virtual Dictionary<string, object> getWaveConfig(int batch, ref bool finalWave){
			return null;
		}
		public virtual int getCount(){
			return 0;
		}
		public BattleWaveObject getWaveObject(List<BattleWaveObject> prevWaveObjects, List<BattleWaveObject> waveObjects){
			return getWaveObject(prevWaveObjects, waveObjects, true);
		}
		/// <summary>
		/// Picks a random wave that is not yet in prevWaveObjects. Candidates that rank higher
		/// against the last used wave under checkProperty are preferred. The pick is then appended
		/// to the history.
		/// </summary>
		public BattleWaveObject getWaveObject(List<BattleWaveObject> prevWaveObjects, List<BattleWaveObject> waveObjects, bool removePrev){
			BattleWaveObject waveObject = null;

			if(prevWaveObjects.Count > 0){
				BattleWaveObject prevWave = prevWaveObjects[prevWaveObjects.Count - 1];

				List<BattleWaveObject> unit0Waves = new List<BattleWaveObject>();
				List<BattleWaveObject> unit2Waves = new List<BattleWaveObject>();
				List<BattleWaveObject> unit4Waves = new List<BattleWaveObject>();
				List<BattleWaveObject> unitAllWaves = new List<BattleWaveObject>();

				foreach(BattleWaveObject prevObject in waveObjects){
					if(!prevWaveObjects.Contains(prevObject)){
						// Results 3, 2, 1 and 0 go into buckets in falling priority. Any other
						// result drops the wave from consideration.
						int result = prevObject.checkProperty(prevWave);

						if(result == 3)unit0Waves.Add(prevObject);
						if(result == 2)unit2Waves.Add(prevObject);
						if(result == 1)unit4Waves.Add(prevObject);
						if(result == 0)unitAllWaves.Add(prevObject);
					}
				}

				// Each later assignment overrides the earlier ones, so the non-empty bucket with
				// the highest result wins. For example, results {0, 1, 1, 3} make the single
				// result-3 wave the only candidate.
				List<BattleWaveObject> searchTargets = null;
				if(unitAllWaves.Count > 0)searchTargets = unitAllWaves;
				if(unit4Waves.Count > 0)searchTargets = unit4Waves;
				if(unit2Waves.Count > 0)searchTargets = unit2Waves;
				if(unit0Waves.Count > 0)searchTargets = unit0Waves;

				if(searchTargets != null){
					int idx = IntConvert.toWDRandomIndex(searchTargets.Count);
					waveObject = searchTargets[idx];
				}else if(removePrev){
					prevWaveObjects.Clear();
				}
			}

			// This fallback runs when the history is empty or no candidate was found. It picks
			// uniformly from the whole pool and may repeat a wave; with an empty pool it returns
			// null.
			if(waveObject == null && waveObjects.Count > 0){
				int idx = IntConvert.toWDRandomIndex(Mathf.Max(waveObjects.Count, 1));
				waveObject = waveObjects[idx];
			}

			if(waveObject != null){
				prevWaveObjects.Add(waveObject);
			}

			return waveObject;
		}

		public virtual void updateBossEnemeyUserData(){
		}

		/// <summary>
		/// Builds _csvBattleCount lists, each holding getCount() empty-string placeholders; a count
		/// of 3 with getCount of 4 gives 3 lists of 4 entries.
		/// </summary>
		public virtual List<List<string>> getCSVTotalWaves(){
			List<List<string>> totalWaves = new List<List<string>>();

			for(int j = 0; j < _csvBattleCount; j++){
				List<string> waves = new List<string>();
				for(int i = 0; i < getCount(); i++){
					waves.Add(string.Empty);
				}
				totalWaves.Add(waves);
			}

			return totalWaves;
		}

		/// <summary>
		/// Rescales every unit listed in waveConfig["enemy"] using the mode chosen in finishInit.
		/// Each entry must carry a BossUnitData under "unitData".
		/// </summary>
		private void updateHealth(Dictionary<string, object> waveConfig, int batch, BattleStageObject stageObject, bool finalWave){
			switch(_updateHealthType){
			case BattleEnemyUpdateHealthType.Rate:
				// The health table is 1-based, so level 0 at batch 2 looks up (1, 3).
				StageHealthObject healthObject = stageObject.getHealthConfig(_level + 1, batch + 1);
				float rate = healthObject.health;

				// A zero rate is treated as "no multiplier" so that base health is kept.
				if(FloatConvert.isZero(rate))rate = 1f;

				// A stronger current hero raises the rate in proportion to its attack; for
				// example, rate 1.5 with hero attack 300 and stage attack 200 gives 2.25. A weaker
				// hero never lowers the rate, and the zero check prevents division by zero.
				if(!FloatConvert.isZero(stageObject.attack)){
					BattleData battleData = (BattleData)_reloadConfig["battleData"];
					float attack = battleData.heroTeamData.currentHeroData.attack;

					if(attack > stageObject.attack){
						rate = rate * attack / stageObject.attack;
					}
				}

				foreach(Dictionary<string, object> info in ObjectConvert.toList<Dictionary<string, object>>(waveConfig["enemy"])){
					BossUnitData bossUnitData = info["unitData"] as BossUnitData;
					bossUnitData.updateHealthByRate(rate);
				}
				break;
			case BattleEnemyUpdateHealthType.DPS:
				// DPS mode takes the dps of the first "dpsLevels" entry whose level equals the
				// configured heroSkinLevel.
				Dictionary<string, object> dpsHealthConfig = ObjectConvert.toDictionary(_config["dpsHealth"]);
				int heroSkinLevel = DictionaryConvert.intValue(dpsHealthConfig, "heroSkinLevel");
				List<object> dpsLevels = ObjectConvert.toList(_reloadConfig["dpsLevels"]);

				float dps = 0;
				foreach(Dictionary<string, object> info in dpsLevels){
					int level = DictionaryConvert.intValue(info, "level");

					if(level != heroSkinLevel)continue;
					dps = DictionaryConvert.intValue(info, "dps");
					break;
				}

				// When no level matches or the dps is zero, unit health is left untouched for the
				// whole wave.
				if(FloatConvert.isZero(dps))break;

				foreach(Dictionary<string, object> info in ObjectConvert.toList<Dictionary<string, object>>(waveConfig["enemy"])){
					BossUnitData bossUnitData = info["unitData"] as BossUnitData;

					if(FloatConvert.isZero(dps)){
						bossUnitData.updateHealthByRate(1);
						continue;
					}

					float health = 0;

					// The multiplier key is originBossIndex if the entry has one and bossIndex
					// otherwise. If neither is in the config, the robot index as a string is
					// tried.
					string key = bossUnitData.bossIndex;

					if(info.ContainsKey("originBossIndex")){
						key = ObjectConvert.toString(info["originBossIndex"]);
					}

					if(dpsHealthConfig.ContainsKey(key)){
						health = ObjectConvert.toFloat(dpsHealthConfig[key]);
					}else{
						key = bossUnitData.robotIndex.ToString();
						if(dpsHealthConfig.ContainsKey(key)){
							health = ObjectConvert.toFloat(dpsHealthConfig[key]);
						}
					}

					// Final health is the config value times dps, so 2.5 with dps 400 gives 1000.
					// A unit with no matching key is reset to rate 1.
					if(!FloatConvert.isZero(health)){
						bossUnitData.updateHealthByHealth(health * dps);
						Debug.Log (string.Format("key:{0}, health:{1}", key, bossUnitData.maxHealth));
					}else{
						bossUnitData.updateHealthByRate(1);
					}
				}
				break;
			default:
				// Any other health mode resets each unit to rate 1.
				foreach(Dictionary<string, object> info in waveConfig["enemy"] as List<Dictionary<string, object>>){
					BossUnitData bossUnitData = info["unitData"] as BossUnitData;
					bossUnitData.updateHealthByRate(1);
				}
				break;
			}
		}

		public virtual void cleanup(){
			_config = null;
			_reloadConfig = null;
		}
	}
}
