/*
 * Builds the monster side of a battle from a BattleInput. Each usable monster instance becomes a
 * MonsterUnitData whose config is a copy of the monster table entry, with its skill configs
 * attached and their damage numbers scaled by the current hero's rates. After the units are built,
 * one MonsterConfigData is kept per distinct robotIndex. Skill scaling reads battleData's hero
 * team and stage data, so the instance needs a BattleData before reloadWithSource, and cleanup
 * drops that reference. Lookups by monster id and robot index, and a per-level dps list for the
 * first carried monster, are served from the built lists.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class MonsterTeamData
	{
		/// <summary>
		/// One entry per distinct robotIndex among monsterDatas, rebuilt at the end of each reload.
		/// </summary>
		public List<MonsterConfigData> monsterConfigs { get; private set; }
		
		public List<MonsterUnitData> monsterDatas { get; private set; }
		/// <summary>
		/// Cleared on reload and cleanup like monsterDatas. Units built for this list get the
		/// unlimit treatment in getConfigById, and monsterLevelConfigs reads its first entry.
		/// </summary>
		public List<MonsterUnitData> carriedMonsterDatas { get; private set; }
				
		public BattleData battleData;
		public MonsterTeamData ()
		{
			this.monsterConfigs = new List<MonsterConfigData>();
			this.monsterDatas = new List<MonsterUnitData>();
			this.carriedMonsterDatas = new List<MonsterUnitData>();
			
			
		}
		public MonsterTeamData( BattleData battleData ): this()
		{
			this.battleData = battleData;
		}
		
		public void reloadWithSource( BattleInput battleInput )
		{
			// All three lists are cleared first, so a repeated reload replaces the previous data
			// rather than appending to it.
			this.monsterDatas.Clear();
            this.carriedMonsterDatas.Clear();
            this.monsterConfigs.Clear();

            List<MonsterInstanceData> monsters = battleInput.GetMonsterList();
            if (monsters != null) {
                for (int i = 0; i < monsters.Count; i++) {
                    MonsterInstanceData instanceData = monsters [i];
                    // Instances without monster data or without a config are skipped. i is still
                    // the source position, so the indexes given to later units keep gaps: a
                    // skipped entry at 1 gives units with indexes 0 and 2.
                    if (instanceData.monsterData == null || instanceData.monsterData.config == null) {
                        continue;
                    }
                    this.addMonsterData (instanceData, monsterDatas, i);
                }
            }


			// Runs after all units exist. addMonsterConfigData adds only unseen robot indexes, so
			// robotIndex values 1, 1, 2 give two config entries.
			foreach( MonsterUnitData itemData in this.monsterDatas){
				int robotIndex = itemData.robotIndex;
				this.addMonsterConfigData( robotIndex );
			}

		}
		
		private void addMonsterData (MonsterInstanceData instanceData, List<MonsterUnitData> list, int index)
		{
            Dictionary<string, object> monster = instanceData.monsterData.config;
            // Missing fields default to 0.
            int monsterId = DictionaryConvert.intValue (monster, "monsterId", 0);
			int monsterLevel = DictionaryConvert.intValue (monster, "level", 0);
			int monsterQualityId = DictionaryConvert.intValue (monster, "qualityId", 0);
			int monsterQualityLevel = DictionaryConvert.intValue (monster, "qualityLevel", 0);
			float monsterAdditionAttack = DictionaryConvert.floatValue (monster, "additionAttack", 0);

			Dictionary<string, object> skills = instanceData.skills;
            // The last argument is true only when the target list is carriedMonsterDatas, which
            // turns on stage reload time and endless effect time in updateSkillConfig.
            Dictionary<string, object> item = getConfigById (monsterId, monsterLevel, skills, monsterQualityId, monsterQualityLevel, carriedMonsterDatas == list);
            List<object> levels = DictionaryConvert.listValue (monster, "levels", null);
			MonsterUnitData data = new MonsterUnitData( battleData, item, levels, index,
			                                           DictionaryConvert.floatValue( monster, "dps", 0),
			                                           monsterQualityId, monsterQualityLevel, monsterAdditionAttack);
			
			data.instanceData = instanceData;

			list.Add( data );
		}

		
		private MonsterConfigData addMonsterConfigData( int robotIndex)
		{
			// Returns the existing entry for the index if there is one; otherwise it creates and
			// registers one, so each index appears once.
			MonsterConfigData temp = this.getMonsterConfigDataForIndex( robotIndex );
			if( temp == null ){
				temp = new MonsterConfigData( robotIndex);
				this.monsterConfigs.Add( temp );
			}
			
			return temp;
		}

		
		public List<object> monsterLevelConfigs()
		{
			// Returns null when there is no carried monster. Otherwise the levels come from the
			// first carried unit only.
			if( carriedMonsterDatas.Count == 0 )
				return null;

            MonsterUnitData monsterData = carriedMonsterDatas[0];
            List<object> levels = monsterData.levels;

			List<object> tempList = new List<object>();

            for( int i = 0; i < levels.Count; i++)
			{
				Dictionary<string, object> levelConfig = ObjectConvert.toDictionary( levels[i], null );
				
				Dictionary<string, object> levelDataTemp = new Dictionary<string, object>();
				// Levels are numbered from 1 by list position, so the third entry becomes level 3,
				// with its dps or 0 if absent.
				levelDataTemp["level"] = i + 1;
				levelDataTemp["dps"] = DictionaryConvert.floatValue(levelConfig,  "dps", 0);
				tempList.Add( levelDataTemp );
			}
			
			return tempList;

		}
		
		
		public MonsterUnitData getMonsterDataById( int monsterId)
		{
			// Returns the first unit whose monsterId matches, or null when none does.
			return monsterDatas.Find(
				delegate( MonsterUnitData x) {
					return x.monsterId == monsterId;
				}
			);
		}
		
		public MonsterConfigData getMonsterConfigDataForIndex( int robotIndex )
		{
			return this.monsterConfigs.Find(
			                                delegate(MonsterConfigData x) {
				return x.robotIndex == robotIndex;
			}
			);
            
		}
		
		private Dictionary<string, object> getConfigById( int monsterId, int level, Dictionary<string, object> skills, int qualityId, int qualityLevel, bool unlimit )
		{
            Dictionary<string, object> originConfig = ObjectConvert.toDictionary(DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterConfig(monsterId), null);
            Dictionary<string, object> config = DictionaryConvert.copy(originConfig);
            // robotIndex is taken from the table's group field and defaults to 0. reloadWithSource
            // later groups units by it.
            config["robotIndex"] = DictionaryConvert.intValue(config, "group", 0);
            List<object> skillConfigs = new List<object>();
            // Each skill value is read as a dictionary carrying skillId and level. Each pair maps
            // to a list of entries whose skillConfig parts are rescaled and collected in order.
            foreach (KeyValuePair<string, object> pair in skills)
            {
                Dictionary<string, object> skillObj = ObjectConvert.toDictionary(pair.Value, null);
                int skillId = DictionaryConvert.intValue(ObjectConvert.toDictionary(skillObj, null), "skillId", 0);
                int skillLevel = DictionaryConvert.intValue(ObjectConvert.toDictionary(skillObj, null), "level", 0);

                List<object> skillEntryList = DataHandler<MonsterSkillDataHandler, Dictionary<string, object>>.Instance.GetMonsterSkillConfig(skillId, skillLevel);
                foreach (object item in skillEntryList)
                {
                    Dictionary<string, object> skillEntry = DictionaryConvert.dictionaryValue(ObjectConvert.toDictionary(item, null), "skillConfig", null);
                    this.updateSkillConfig(skillEntry, unlimit);

                    skillConfigs.Add(skillEntry);
                }
            }
            // The collected skill configs replace any skillConfig the table entry had.
            config["skillConfig"] = skillConfigs;
            return config;
		}
		
		private void updateSkillConfig(Dictionary<string, object> skillConfig, bool unlimit )
		{
			HeroData currentHeroData =  this.battleData.heroTeamData.currentHeroData;
			// Combiner or follower rates are chosen once for the whole skill config, from the
			// effect list of the first FollowAttack entry.
			bool newSkillEffect = false;
			foreach(string key in skillConfig.Keys){
				if( key == UnitSkill.FollowAttack ){
					List<object> followAttack =  DictionaryConvert.listValue(skillConfig, key, null);
					Dictionary<string, object> followAttack_0 = ObjectConvert.toDictionary( followAttack[0], null );
					Dictionary<string, object> effect = DictionaryConvert.dictionaryValue( followAttack_0, "effect", null );
					List<object> effect3 = DictionaryConvert.listValue( effect, "effect", null );
					newSkillEffect = effect3.Contains( SkillEffect.EffectCombiner );
					break;
				}
			}
			
			// Only FollowAttack and PropSkill lists are scaled; other keys are walked but left
			// unchanged. id is skipped because it holds no skill list.
			foreach( string key in skillConfig.Keys){
				if( StringConvert.equals( key, "id" ) )
					continue;
				
				List<object> skillList = DictionaryConvert.listValue( skillConfig, key, null );
				foreach(Dictionary<string, object> skillDataTemp in skillList)
                {
					if( key == UnitSkill.FollowAttack ){
						if( newSkillEffect == true ){
							this.updateNumberConfig( skillDataTemp, currentHeroData.combinerAttackDamageRate);
						}
						else{
							this.updateNumberConfig( skillDataTemp, currentHeroData.followerAttackDamageRate);
						}
					}
					else if( key == UnitSkill.PropSkill ){
						if( newSkillEffect == true){
							this.updateNumberConfig( skillDataTemp, currentHeroData.combinerSkillDamageRate);
						}
						else
						{
							this.updateNumberConfig( skillDataTemp, currentHeroData.followerSkillDamageRate);
                        }
					}

				}
			}
			
			// For unlimit configs, every skill entry gets the stage's reloadTime as its trigger
			// reload and float.MaxValue as its stop effect time.
			if (unlimit)
            {
                float nReloadTime = (float)this.battleData.stageData.redefineObj["reloadTime"];
                foreach (string key in skillConfig.Keys)
                {
					if( StringConvert.equals( key, "id" ) )
						continue;

                    List<object> skillList = DictionaryConvert.listValue(skillConfig, key, null);
                    foreach (Dictionary<string, object> skillDataTemp in skillList)
                    {
                        Dictionary<string, object> trigger = DictionaryConvert.dictionaryValue(skillDataTemp, "trigger", null);
                        trigger["reload"] = nReloadTime;

                        Dictionary<string, object> stop = DictionaryConvert.dictionaryValue(skillDataTemp, "stop", null);
                        stop["effectTime"] = float.MaxValue;
                    }
                }
            }
		}
		
		/// <summary>
		/// Walks the config recursively and multiplies the baseValue and ratioValue of every number
		/// block by rate. With rate 1.5, a baseValue of 100 becomes 150 and a list [10, 20] becomes
		/// [15, 30].
		/// </summary>
		private void updateNumberConfig( Dictionary<string, object> config, float rate)
		{
			// Ends the recursion at null sub-configs.
			if (config == null)
				return;
			
			foreach(string key in config.Keys){
				if( key == "number" ){
					Dictionary<string, object> numberData = DictionaryConvert.dictionaryValue( config, "number", null );
					object baseValue = DictionaryConvert.objectValue( numberData, "baseValue", null );
					if( baseValue != null )
					{
						// Only float scalars and lists are scaled; values of other types are left
						// as they are.
						if( baseValue is float) {
							numberData["baseValue"] = (float)baseValue * rate;
						}else if( baseValue is List<object> ){
							List<object> baseValues = ObjectConvert.toList( baseValue, null );
							for( int i =0;i <baseValues.Count; i++){
								float v = ObjectConvert.toFloat( baseValues[i], 0);
								baseValues[i] = v * rate;
							}
							numberData["baseValue"] = baseValues;
						}
					}
					
					object ratioValue = DictionaryConvert.objectValue( numberData, "ratioValue", null );
					if( ratioValue != null )
					{
						if( ratioValue is float){
							numberData["ratioValue"] = (float)ratioValue * rate;
						}else if( ratioValue is List<object> ){
							List<object> ratioValues = ObjectConvert.toList( ratioValue, null );
							for( int i =0;i <ratioValues.Count; i++){
								float v = ObjectConvert.toFloat( ratioValues[i], 0);
								ratioValues[i] = v * rate;
							}
							numberData["ratioValue"] = ratioValues;
						}
					}
				}else{
					// Any other key is treated as a nested config and searched for further number
					// blocks.
					Dictionary<string, object> sub = ObjectConvert.toDictionary( config[key], null );
					this.updateNumberConfig( sub, rate );
				}
			}
		}
		
		public void cleanup()
		{
			// Units are cleaned up before battleData is released; the lists themselves are kept.
			foreach(MonsterUnitData data in this.monsterDatas){
				data.cleanup ();
			}
			foreach(MonsterUnitData data in this.carriedMonsterDatas){
				data.cleanup ();
			}
			this.battleData = null;
		}
	}
}
