/*
 * Holds a monster skill's effect entries, each a MonsterSkillEffectData parsed from one config
 * dictionary. The first entry's cooldown, reload and counter state are exposed as the skill's own.
 * update and reset are passed on to every entry, and copy and the copy constructor deep-copy the
 * entries.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
    /// <summary>
    /// Adds two flags read from the nested effect list in the config.
    /// </summary>
    public class MonsterSkillEffectData : MutableSkillData
    {
        public bool combinerSkill;
        public bool propSkill;

        public MonsterSkillEffectData()
            : base()
        {
        }

        public override object copy()
        {
            // The cast assumes base.copy builds a MonsterSkillEffectData; the base part carries
            // counters and limit, and the two flags are added here.
            MonsterSkillEffectData f = base.copy() as MonsterSkillEffectData;
            f.combinerSkill = this.combinerSkill;
            f.propSkill = this.propSkill;
            return f;
        }

        public override void loadData(Dictionary<string, object> config)
        {
            base.loadData(config);
            // Reads this.config, which base.loadData has just stored; each flag is true when the
            // nested effect list holds the combiner or prop marker.
            Dictionary<string, object> effect = this.config.dictionaryValue("effect");
            List<object> skillConditions = effect.listValue("effect");
            combinerSkill = skillConditions.Contains(SkillEffect.EffectCombiner);
            propSkill = skillConditions.Contains(SkillEffect.EffectProp);
        }
    }

    public class MonsterSkillData : NSObject
    {
        public int skillId;
        public string skillName;
        public int instanceId;
        public List<MutableSkillData> skills { get; private set; }
        public bool propSkill
        {
            get { return skillName == global::UnitSkill.PropSkill; }
        }
        public bool reloading { get; }
        /// <summary>
        /// True as soon as any entry has no limit or is below it; an empty list gives false.
        /// </summary>
        public bool isActive
        {
            get
            {
                foreach (MutableSkillData data in skills)
                {
                    bool isActive = !data.checkLimit();
                    if (isActive)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Only the first entry backs these shortcuts, so the list must hold at least one entry: an
        /// empty list makes indexing throw, and another type makes the cast yield null.
        /// </summary>
        public MonsterSkillEffectData effectData { get { return skills[0] as MonsterSkillEffectData; } }
        public CooldownData reloadingData { get { return effectData.reloadingData; } }
        public CooldownData cooldownData { get { return effectData.cooldownData; } }
        public CooldownData secondaryData { get { return effectData.secondaryData; } }
        public int current { get { return effectData.current; } }
        public bool combinerSkill { get { return effectData.combinerSkill; } }

        public MonsterSkillData()
            : base()
        {
        }

        public MonsterSkillData(MonsterSkillData skillData)
            : this()
        {
            this.skillId = skillData.skillId;
            this.skillName = skillData.skillName;
            this.instanceId = skillData.instanceId;
            // The foreach casts each entry, so every element must be a MonsterSkillEffectData.
            foreach (MonsterSkillEffectData effectData in skillData.skills)
            {
                skills.Add(effectData.copy() as MonsterSkillEffectData);
            }
        }

        public override void init()
        {
            base.init();
            // Both copy paths and loadData add to this list.
            skills = new List<MutableSkillData>();
        }

        public override object copy()
        {
            MonsterSkillData data = base.copy() as MonsterSkillData;
            data.skillId = skillId;
            data.skillName = this.skillName;
            data.instanceId = this.instanceId;
            foreach (MonsterSkillEffectData effectData in skills)
            {
                data.skills.Add(effectData.copy() as MonsterSkillEffectData);
            }
            return data;
        }

        public void loadData(List<object> config)
        {
            // Each element must be a dictionary; skillId and skillName are stamped on the entry
            // before its loadData.
            foreach (Dictionary<string, object> skillConfig in config)
            {
                MonsterSkillEffectData data = new MonsterSkillEffectData();
                data.skillId = skillId;
                data.skillName = skillName;
                data.loadData(skillConfig);
                skills.Add(data);
            }
        }

        public void update(float dt)
        {
            foreach (MutableSkillData data in skills)
            {
                data.update(dt);
            }
        }

        public void reset()
        {
            foreach (MutableSkillData data in skills)
            {
                // Only the use counters are cleared; cooldown timers keep running.
                data.current = 0;
                data.currentSecondary = 0;
            }
        }
    }
}
