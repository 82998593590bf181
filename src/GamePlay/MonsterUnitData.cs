/*
 * Builds one enemy unit from a config dictionary and keeps its skills. loadData reads the scalar
 * fields, then loadSkillConfig turns the "skillConfig" entries and the "qualitySkillConfig" map
 * into one flat skillList, with regular skills first and quality skills after them. The
 * named-skill properties and getSkillDataType search that list, and update and reset forward to
 * every skill in it. copy builds a per-battle instance with its own copied skills and a new
 * instance id.
 */
namespace GamePlay
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One enemy unit with its skills, built from the scaled config made by MonsterTeamData.
    /// </summary>
    public class MonsterUnitData : BattleUnitData
    {
        public HeroId heroId;
        public int monsterId;
        /// <summary>
        /// Kept so loadSkillConfig can read the skill lists after loadData stores it; copies share
        /// this same dictionary.
        /// </summary>
        public Dictionary<string, object> config;
        public BattleData battleData;
        public int skinId;
        public int robotIndex;
        public int index;
        public int level;
        public int instanceId;
		public float dps;
        
		public float heroAdditionAttack;
		/// <summary>
		/// Filled by loadSkillConfig, which clears it first, so calling loadData again replaces all
		/// skills instead of adding to them.
		/// </summary>
		public List<MonsterSkillData> skillList;
		public List<object> levels;
		public string qualityType;
		public int qualityId;
		public int qualityLevel;
		public MonsterInstanceData instanceData;

		/// <summary>
		/// levels, index, dps and the quality values are stored only after loadData runs, so they
		/// still hold their defaults while skills are being loaded.
		/// </summary>
		public MonsterUnitData(BattleData battleData, Dictionary<string, object> monsterConfig, List<object> levels, int index, float dps, int qualityId, int qualityLevel, float heroAdditionAttack) {
			this.battleData = battleData;
			// loadData also sets heroAdditionAttack from the config; the assignment below replaces
			// it with the constructor argument.
			loadData (monsterConfig);
            this.levels = levels;
			this.index = index;
			this.dps = dps;
			this.qualityId = qualityId;
			this.qualityLevel = qualityLevel;
			this.heroAdditionAttack = heroAdditionAttack;
		}

        /// <summary>
        /// Returns the first skill named UnitSkill.PropSkill. Regular skills are added before
        /// quality skills, so a regular skill wins when both sources use the same name.
        /// </summary>
        public MonsterSkillData propSkillData
        {
            get
            {
                return this.getSkillDataByName(UnitSkill.PropSkill);
            }
        }

        /// <summary>
        /// Uses the same first-match rule as propSkillData, for the follow attack skill.
        /// </summary>
        public MonsterSkillData attackSkillData
        {
            get
            {
                return this.getSkillDataByName(UnitSkill.FollowAttack);
            }
        }
        public override void init()
        {
            base.init();
            // Each init starts a fresh empty list; loadSkillConfig and copy append to it.
            this.skillList = new List<MonsterSkillData>();
        }

		/// <summary>
		/// Relies on init having created skillList before loadSkillConfig runs.
		/// </summary>
		public override void loadData(Dictionary<string, object> config) {
			base.loadData(config);
			// Stored before loadSkillConfig, which reads the skill lists from this field rather
			// than from the argument.
			this.config = config;
			// Missing keys fall back to the given defaults: 0 for the numbers and null for
			// qualityType.
			this.monsterId = DictionaryConvert.intValue(config, "monsterId", 0);
			this.skinId = DictionaryConvert.intValue(config, "skinId", 0);
			this.level = DictionaryConvert.intValue (config, "level", 0);
			this.robotIndex = DictionaryConvert.intValue(config, "robotIndex", 0);
			this.heroAdditionAttack = DictionaryConvert.floatValue (config, "additionAttack", 0);
			this.qualityType = DictionaryConvert.stringValue (config, "qualityType", null);

            loadSkillConfig ();
		}
        
        private void loadSkillConfig() {
            this.skillList.Clear();
            List<object> skillConfig = DictionaryConvert.listValue (config, "skillConfig", null);
            // Each skill entry yields one MonsterSkillData per named list that is not empty, all
            // sharing the entry's "id".
            foreach (object skillConfigValue in skillConfig) {
                Dictionary<string, object> skillConfigIndex = ObjectConvert.toDictionary (skillConfigValue, null);
				int skillId = DictionaryConvert.intValue (skillConfigIndex, "id", 0);
                // Every key except "id" names a skill, and a key whose list is missing or empty
                // adds nothing. For example, {"id": 5, "FollowAttack": [a], "PropSkill": []}
                // yields one skill, FollowAttack with skillId 5.
                foreach (string skillName in skillConfigIndex.Keys) {
					if (skillName == "id")
						continue;

                    List<object> skillConfigList = DictionaryConvert.listValue (skillConfigIndex, skillName, null);
                    if (skillConfigList != null && skillConfigList.Count > 0)
					{
                        MonsterSkillData skillData = new MonsterSkillData ();
                        // Takes the unit's instanceId as it stands during loading; copy later
                        // overwrites it on every skill of the copy.
                        skillData.instanceId = this.instanceId;
						skillData.skillId = skillId;
						skillData.skillName = skillName;
		                skillData.loadData (skillConfigList);
                        this.skillList.Add (skillData);
                    }

                }
            }

			// Quality skills take their id from the first "qualitySkills" entry, or 0 when that
			// list is missing or empty.
			Dictionary<string, object> qualitySkillConfig = DictionaryConvert.dictionaryValue (config, "qualitySkillConfig", null);
			int qualitySkillId = 0;
			List<object> tempSkills = DictionaryConvert.listValue (config, "qualitySkills", null);
			if (tempSkills != null && tempSkills.Count > 0) {
				qualitySkillId = DictionaryConvert.intValue(ObjectConvert.toDictionary(tempSkills[0], null), "id", 0);
			}


			// Each key of the map other than "id" that has a non-empty list adds a skill carrying
			// qualitySkillId, so all quality skills share one id.
			if (qualitySkillConfig != null)
			{
				foreach( var skillEntry in qualitySkillConfig)
				{
					string skillName = skillEntry.Key;
                    if (skillName == "id")
                        continue;

					List<object> skillConfigList = ObjectConvert.toList(skillEntry.Value, null);

					
                    if (skillConfigList != null && skillConfigList.Count > 0)
					{
                        MonsterSkillData skillData = new MonsterSkillData ();
                        skillData.instanceId = this.instanceId;
						skillData.skillId = qualitySkillId;
						skillData.skillName = skillName;
						skillData.loadData (skillConfigList);
                        this.skillList.Add (skillData);
                    }
				}
			}
        }
        	
		/// <summary>
		/// The copy shares config and battleData, gets deep-copied skills, and takes a fresh
		/// instance id from the battle's current sequence id, passed on to every skill.
		/// </summary>
		public override object copy() {
            MonsterUnitData copyData = base.copy() as MonsterUnitData;
            copyData.heroId = this.heroId;
            copyData.battleData = this.battleData;
            copyData.config = this.config;
            copyData.monsterId = this.monsterId;
            copyData.robotIndex = this.robotIndex;
			copyData.index = this.index;
            copyData.level = this.level;
			copyData.heroAdditionAttack = this.heroAdditionAttack;
            // levels gets its own list, while config stays shared with the original.
            copyData.levels = this.levels == null ? null : ListConvert.copy<object>(this.levels);
            copyData.qualityType = this.qualityType;

            // Skills are copied one by one in their original order, so name lookups on the copy
            // find the same first match.
            foreach (MonsterSkillData skillData in this.skillList)
            {
                copyData.skillList.Add(skillData.copy() as MonsterSkillData);
            }
            copyData.instanceId = copyData.battleData.currentSeqId;
            // Runs after the new id is set, so each copied skill carries the copy's id and not the
            // original's.
            foreach (MonsterSkillData skillData in copyData.skillList)
            {
                skillData.instanceId = copyData.instanceId;
            }
            return copyData;
		}
		
		
		
		public void update(float dt)
		{
            // dt is passed unchanged to every skill, in list order.
            foreach (MonsterSkillData skillData in this.skillList)
            {
                skillData.update(dt);
            }
		}
		
		public void reset()
		{
            foreach (MonsterSkillData skillData in this.skillList)
            {
                skillData.reset();
            }
		}
        /// <summary>
        /// Linear search that returns the first skill with that name, or null when none matches, so
        /// callers of the named properties get null for an absent skill.
        /// </summary>
        public MonsterSkillData getSkillDataByName(string skillName)
        {
            foreach (MonsterSkillData data in this.skillList)
            {
                if (data.skillName == skillName)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// Flags combine: an active combiner follow attack adds Combiner and an active prop skill
        /// adds Prop; with neither the result is None.
        /// </summary>
        public MonsterSkillDataType getSkillDataType()
        {
            var type = MonsterSkillDataType.None;

            bool isCombinerSkill = false;
            MonsterSkillData attackSkill = this.getSkillDataByName(UnitSkill.FollowAttack);
            // A follow attack counts only when it is both marked combinerSkill and active. For
            // example, an active skill with combinerSkill false leaves the Combiner flag off.
            if (attackSkill != null && attackSkill.combinerSkill == true && attackSkill.isActive == true)
            {
                isCombinerSkill = true;
            }

            bool isPropSkill = false;
            MonsterSkillData propSkill = this.getSkillDataByName(UnitSkill.PropSkill);
            if (propSkill != null && propSkill.propSkill == true && propSkill.isActive == true)
            {
                isPropSkill = true;
            }

            if (isCombinerSkill == true)
            {
                type |= MonsterSkillDataType.Combiner;
            }

            if(isPropSkill == true)
            {
                type |= MonsterSkillDataType.Prop;
            }

            return type;
        }
		
		
		
		public override void cleanup ()
		{
			// Drops the battle and instance references before the base cleanup runs.
			this.battleData = null;
            this.instanceData = null;
			base.cleanup ();
		}
	}
}
