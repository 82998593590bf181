/*
 * Builds per-stage tables of boss counter skills from a config dictionary and picks which counter
 * skill fires each time the boss counters. loadConfig resolves every configured skill against the
 * shared bossCounters data. A match in a numbered stage table makes it an exclusive counter for
 * that stage; otherwise the boss may resolve it to a common counter along with a stage. Selection
 * runs in priority order: health-threshold unique skills first, then a scripted setting sequence
 * when the stage has one, then a weighted random pick. Every table is keyed by the stage as a
 * string read from boss.stageString at call time, so boss must be set before any selection method
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace GamePlay {
	public class BossCounterManager {
		/// <summary>
		/// Shared counter data, keyed first by "common" or a stage number as a string, then by
		/// skill name.
		/// </summary>
		private Dictionary<string, Dictionary<string, BossCounterConfigObject>> _config;
		/// <summary>
		/// Loaded skills per stage string, then per configured skill key; every selection path
		/// returns entries from here except the explicit-parameter overload of setNextSkill.
		/// </summary>
		private Dictionary<string, Dictionary<string, UnitSkillConfigObject>> _totalSkills;
		/// <summary>
		/// Written only by getOtherTrigger, holding that stage's last weighted pick.
		/// </summary>
		private Dictionary<string, UnitSkillConfigObject> _prevSkills;
		/// <summary>
		/// Skill in effect per stage, set by getCurrentSkill and read by getCurrentSkillParams.
		/// </summary>
		private Dictionary<string, UnitSkillConfigObject> _currentSkills;
		/// <summary>
		/// Queued skill per stage, consumed once by getCurrentSkill and overwritten by getNextSkill
		/// or setNextSkill.
		/// </summary>
		private Dictionary<string, UnitSkillConfigObject> _nextSkills;
		
		/// <summary>
		/// Per stage, a list of groups, each group a list of skill keys walked in order by
		/// getSkill.
		/// </summary>
		private Dictionary<string, object> _settingSkills;
		/// <summary>
		/// Per stage, the group and position cursor into the matching _settingSkills entry.
		/// </summary>
		private Dictionary<string, BossCounterSetIndexObject> _settingIndexes;
		/// <summary>
		/// Per stage, unique entries sorted by ascending healthRate; each fires at most once and is
		/// removed when used.
		/// </summary>
		private Dictionary<string, List<BossCounterUniqueObject>> _uniqueSkills;
		
		/// <summary>
		/// Counter config per configured skill key, shared across stages, so the same key in two
		/// stages keeps whichever was stored last.
		/// </summary>
		private Dictionary<string, BossCounterConfigObject> _skillConfigs;

		public Boss boss;

		public BossCounterManager() {
			_config = SingletonData<DataUtils>.Instance.bossCounters;
			
			_totalSkills = new Dictionary<string, Dictionary<string, UnitSkillConfigObject>>();
			_prevSkills = new Dictionary<string, UnitSkillConfigObject>();
			_currentSkills = new Dictionary<string, UnitSkillConfigObject>();
			_nextSkills = new Dictionary<string, UnitSkillConfigObject>();
			
			_settingSkills = new Dictionary<string, object>();
			_settingIndexes = new Dictionary<string, BossCounterSetIndexObject>();
			_uniqueSkills = new Dictionary<string, List<BossCounterUniqueObject>>();
			
			_skillConfigs = new Dictionary<string, BossCounterConfigObject>();
		}
		
		public BossCounterManager(Boss boss) : this() {
			this.boss = boss;
		}

	#region 配置方法
	#region 基础方法
		/// <summary>
		/// Clears every table first, so a second call discards queued next skills and restores
		/// consumed unique entries only through the new input. Pairs whose value is not a list are
		/// skipped before any lookup.
		/// </summary>
		public void loadConfig(Dictionary<string, object> counterConfig) {
			_totalSkills.Clear();
			_prevSkills.Clear();
			_currentSkills.Clear();
			_nextSkills.Clear();
			_settingSkills.Clear();
			_settingIndexes.Clear();
			_uniqueSkills.Clear();
			_skillConfigs.Clear();
			
		////通用反击
			var commons = _config["common"];
			foreach(KeyValuePair<string, object> pair in counterConfig) {
				var skillKey = pair.Key;
				var skillObj = ObjectConvert.toList(pair.Value);
				if(skillObj == null) continue;

				string actualSkill = null;
				// Maps the configured key to the name used in the counter tables; the return value
				// is not checked on this path.
				boss.resolveName(skillKey, out actualSkill);
				
			#region 判断是否专属反击
				// Stays 0 unless a numbered stage table holds the resolved name, which is what
				// separates exclusive counters from common ones below.
				var stage = 0;
				BossCounterConfigObject skillConfig = null;
				// The "common" table is skipped here, and the search stops at the first stage
				// table that contains the name.
				foreach(var stagePair in _config) {
					var stageKey = stagePair.Key;
					if(stageKey == "common") continue;
					var stageSkills = stagePair.Value;
					if(stageSkills.TryGetValue(actualSkill, out skillConfig)) {
						stage = ObjectConvert.toInt(stageKey);
						break;
					}
				}
				if(stage > 0) {
					this.loadConfig(stage, skillKey, actualSkill, skillObj, skillConfig);
					continue;
				}
			#endregion
				
			#region 判断是否通用反击技
				string commonSkillKey;
				// This overload yields the common-table name and fills stage by ref; a failed
				// resolve or a name missing from the common table drops the entry.
				bool commonResult = boss.resolveName(actualSkill, out commonSkillKey, ref stage);
				if(!commonResult) continue;
				if(!commons.TryGetValue(commonSkillKey, out skillConfig)) continue;
				this.loadConfig(stage, skillKey, commonSkillKey, skillObj, skillConfig);
			#endregion
			}
			
			// Setting and unique lists are applied after the skill tables are filled, because
			// selection later looks their keys up in _totalSkills.
			this.refreshSettingSkills(DictionaryConvert.listValue(counterConfig, "setting"));
			this.refreshUniqueSkills(DictionaryConvert.listValue(counterConfig, "uniqueSkill"));
		}
		
		/// <summary>
		/// Stores one skill under its stage, creating the stage table on first use. parameters[0]
		/// must exist, since it is replaced by a dictionary built from it and stamped with the
		/// resolved name, the configured key and the counter's func. Its triggerPossibility becomes
		/// the weight for getOtherTrigger. For example, stage 2 and key "a" land in
		/// _totalSkills["2"]["a"]. The result is always true.
		/// </summary>
		private bool loadConfig(int stage, string skill, string actualSkill, List<object> skillObj, BossCounterConfigObject skillConfig) {
			var key = stage.ToString();
			Dictionary<string, UnitSkillConfigObject> skills;
			if(!_totalSkills.TryGetValue(key, out skills)) {
				skills = new Dictionary<string, UnitSkillConfigObject>();
				_totalSkills[key] = skills;
			}

			var parameters = ListConvert.copy(skillObj);
			var firstParams = DictionaryConvert.copy(ObjectConvert.toDictionary(parameters[0]));
			parameters[0] = firstParams;
			firstParams["otherConfigName"] = actualSkill;
			firstParams["actualSkillName"] = skill;
			firstParams["className"] = skillConfig.func;

			_skillConfigs[skill] = skillConfig;
			skills[skill] = new UnitSkillConfigObject(skill, parameters, DictionaryConvert.floatValue(firstParams, "triggerPossibility"));
			return true;
		}
		
		/// <summary>
		/// List position i becomes stage (i + 1) as a string, so three entries fill stages "1", "2"
		/// and "3". A non-list entry leaves its stage unset, and null input only clears.
		/// </summary>
		public void refreshSettingSkills(List<object> settingParams) {
			_settingSkills.Clear();
			_settingIndexes.Clear();
			if(settingParams == null) return;
			for(var index = 0; index < settingParams.Count; index++) {
				var skills = ObjectConvert.toList(settingParams[index]);
				if(skills == null) continue;
				this.setSettingSkills(skills, (index + 1).ToString());
			}
		}
		
		/// <summary>
		/// Same numbering as refreshSettingSkills; unique entries consumed earlier come back only
		/// when this is called again.
		/// </summary>
		public void refreshUniqueSkills(List<object> uniqueParams) {
			_uniqueSkills.Clear();
			if(uniqueParams == null) return;
			for(var index = 0; index < uniqueParams.Count; index++) {
				var skills = ObjectConvert.toList(uniqueParams[index]);
				if(skills == null) continue;
				this.setUniqueSkills(skills, (index + 1).ToString());
			}
		}
		
		public void setNextSkill(string skill, string stage) {
			// Throws when the stage or skill was never loaded.
			_nextSkills[stage] = _totalSkills[stage][skill];
		}
		
		/// <summary>
		/// Queues a skill built from the given parameters with weight 0. Its config is taken from
		/// _config[stage][skill] only when none is stored yet, and that lookup throws if the shared
		/// data lacks it.
		/// </summary>
		public void setNextSkill(string skill, string stage, List<object> parameters) {
			_nextSkills[stage] = new UnitSkillConfigObject(skill, parameters, 0);
			if(_skillConfigs.ContainsKey(skill)) return;
			_skillConfigs[skill] = _config[stage][skill];
		}
		
		public void setSettingSkills(List<object> skills, string stage) {
			if(skills != null) {
				_settingSkills[stage] = skills;
				
				// The cursor is seeded with a random value in the range of the group count and 0;
				// null input instead removes the stage, so getSkill falls back to the weighted
				// pick.
				var index = IntConvert.toWDRandomIndex(skills.Count);
				_settingIndexes[stage] = new BossCounterSetIndexObject(index, 0);
			} else {
				_settingSkills.Remove(stage);
				_settingIndexes.Remove(stage);
			}
		}
		
		private void setUniqueSkills(List<object> skills, string stage) {
			if(skills != null) {
				// Sorting ascending lets getUniqueSkill's FindIndex reach the lowest threshold
				// above current health first; this sorts the caller's list in place.
				skills.Sort((object first, object second) => {
					var firstDict = ObjectConvert.toDictionary(first);
					var secondDict = ObjectConvert.toDictionary(second);
					var firstRate = DictionaryConvert.floatValue(firstDict, "healthRate");
					var secondRate = DictionaryConvert.floatValue(secondDict, "healthRate");
					return firstRate.CompareTo(secondRate);
				});
				var uniqueObjs = new List<BossCounterUniqueObject>();
				// Every element must be a Dictionary<string, object>, or the foreach cast throws.
				foreach(Dictionary<string, object> uniqueConfig in skills) {
					uniqueObjs.Add(new BossCounterUniqueObject(uniqueConfig));
				}
				_uniqueSkills[stage] = uniqueObjs;
			} else {
				_uniqueSkills.Remove(stage);
			}
		}

	
	#endregion
	#endregion
		
	#region 反击技方法
		/// <summary>
		/// A queued skill takes priority and is removed once promoted; otherwise a fresh pick is
		/// made.
		/// </summary>
		public void getCurrentSkill() {
			var stage = boss.stageString;
			UnitSkillConfigObject nextSkill;
			if(_nextSkills.TryGetValue(stage, out nextSkill)) {
				_currentSkills[stage] = nextSkill;
				_nextSkills.Remove(stage);
				return;
			}
			
			_currentSkills[stage] = this.getSkill();
		}
		
		public void getNextSkill() {
			_nextSkills[boss.stageString] = this.getSkill();
		}
		
		/// <summary>
		/// getUniqueSkill runs first and consumes an entry whenever it returns one, even when the
		/// setting sequence would have applied.
		/// </summary>
		private UnitSkillConfigObject getSkill() {
			var stage = boss.stageString;
			var uniqueSkill = this.getUniqueSkill();
			if(uniqueSkill != null) return uniqueSkill;
			if(_settingSkills.ContainsKey(stage)) {
				var skillList = ObjectConvert.toList(_settingSkills[stage]);
				// Reads the key at the cursor, then advances it; at the end of a group a new
				// random group is chosen and the position restarts at 0. With groups [[a, b], [c]]
				// and the cursor on b, b is returned and the next call starts at index 0 of a
				// random group. Skills failing the cooldown check are passed over and the walk
				// continues.
				while(true) {
					var indexObj = _settingIndexes[stage];
					var index = indexObj.index;
					var group = indexObj.group;
					var skills = ObjectConvert.toList(skillList[group]);
					var skillKey = ObjectConvert.toString(skills[index]);

					index++;
					if(index >= skills.Count) {
						indexObj.group = IntConvert.toWDRandomIndex(skillList.Count);
						index = 0;
					}
					indexObj.index = index;
					
				#region 反击技CD检测
					var canTrigger = boss.checkCanTriggerCounterSkill(skillKey);
					if(!canTrigger) continue;
				#endregion
					
					// The key must also be present in the stage's loaded skills, or this throws.
					return _totalSkills[stage][skillKey];
				}
			} else {
				return this.getOtherTrigger();
			}
		}

		/// <summary>
		/// Weighted random pick among the stage's skills that pass the cooldown check. A stage with
		/// exactly one loaded skill returns it without the check and without updating _prevSkills.
		/// It returns null when nothing can trigger or the weights sum to zero.
		/// </summary>
		private UnitSkillConfigObject getOtherTrigger() {
			var stage = boss.stageString;
			// The indexer throws for a stage with no loaded skills, so the null check only covers
			// a stored null.
			var stageSkills = _totalSkills[stage];
			if(stageSkills == null || stageSkills.Count == 0) return null;
			if(stageSkills.Count == 1) return stageSkills.Values.First();
			var skills = new List<UnitSkillConfigObject>();
			var total = 0f;
			foreach(var pair in stageSkills) {
				var skillKey = pair.Key;
				var skillObj = pair.Value;
				var canTrigger = boss.checkCanTriggerCounterSkill(skillKey);
				if(!canTrigger) continue;
				
				skills.Add(skillObj);
				total += skillObj.triggerPossibility;
			}
			if(skills.Count == 0) return null;
			if(skills.Count == 1) {
				var skill = skills[0];
				_prevSkills[stage] = skill;
				return skill;
			}
			if(FloatConvert.isZero(total)) return null;
			UnitSkillConfigObject returnObj = null;
			while(true) {
				// Cumulative pick. For weights 1 and 3 (total 4), roll < 0.25 picks the first and roll
				// < 1.0 picks the second. The loop retries only if roll reaches 1.
				var roll = FloatConvert.toWDRandom01(1f);
				var tempTotal = 0f;
				foreach(var skill in skills) {
					tempTotal += skill.triggerPossibility;
					if(roll < tempTotal / total) {
						returnObj = skill;
						break;
					}
				}
				if(returnObj != null) break;
			}
			_prevSkills[stage] = returnObj;
			return returnObj;
		}

		private List<object> getCurrentSkillParams() {
			// Throws unless getCurrentSkill has already set a skill for the current stage.
			return _currentSkills[boss.stageString].parameters;
		}

		public Dictionary<string, object> getDullParams() {
			// For skills stored by loadConfig this first dictionary carries the stamped
			// otherConfigName, actualSkillName and className keys.
			return ObjectConvert.toDictionary(getCurrentSkillParams()[0]);
		}
		
		/// <summary>
		/// Finds the first entry whose healthRate exceeds current health over max health, removes
		/// it and returns its loaded skill. With thresholds 0.3 and 0.6 and health at 0.5, 0.6
		/// fires, and 0.3 fires only on a later call once health is below it. Callers outside
		/// getSkill consume entries too.
		/// </summary>
		public UnitSkillConfigObject getUniqueSkill() {
			var stage = boss.stageString;
			if(!_uniqueSkills.ContainsKey(stage)) return null;
			var uniqueObjs = _uniqueSkills[stage];
			if(uniqueObjs.Count == 0) return null;
			var healthRate = boss.currentLives / boss.maxLives;
			var index = uniqueObjs.FindIndex(x => x.healthRate > healthRate);
			if(IntConvert.isNotFound(index)) return null;
			var uniqueObj = uniqueObjs[index];
			var skill = uniqueObj.skill;
			uniqueObjs.RemoveAt(index);
			return _totalSkills[stage][skill];
		}
		
		public void triggerCounter() {
            // Runs first so _currentSkills holds an entry for the stage before it is read below.
            this.getCurrentSkill();
            string stage = this.boss.stageString;
            UnitSkillConfigObject skillObj = this._currentSkills[stage];
            string skillName = skillObj.skill;
            this.boss.skillManager.triggerCounter();
            this.boss.otherData.BossTriggerCounterCount++;
            this.boss.triggerCommonSkill(skillObj);
            this.boss.skillManager.changeState(StateDisplay.StateCounter, skillName);
        }
	#endregion
	}
}
