/*
 * Holds the static definition of one monster type, taken from a single dictionary. ReloadData
 * keeps the whole dictionary as config and pulls out the skill, ability and level-table sections.
 * MonsterInstanceData adds these tables together: the base ability values plus the row from
 * GetLevelConfig plus the row from GetSkillConfig, both addressed by 1-based indices. copy builds
 * a base copy and fills it with the ids and copies of the tables made by DictionaryConvert and
 * ListConvert.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterData : NSObject
{
    public int monsterId;
    public int order;
    public int defaultGrade;
    public int skinId;

    public Dictionary<string, object> config;
    public Dictionary<string, object> skillConfig;
    public Dictionary<string, object> ability;
    public List<object> levelConfig;

    /// <summary>
    /// The ability getters read the ability dictionary on every call and hold no cached value.
    /// </summary>
    public int addGold
    {
        get
        {
            int addGold_ = ability.intValue("addGold");
            return addGold_;
        }
    }

    public float addGoldRate
    {
        get
        {
            float addGoldRate_ = ability.floatValue("addGoldRate");
            return addGoldRate_;
        }
    }

    public int addScore
    {
        get
        {
            int addScore_ = ability.intValue("addScore");
            return addScore_;
        }
    }

    public float addScoreRate
    {
        get
        {
            float addScoreRate_ = ability.floatValue("addScoreRate");
            return addScoreRate_;
        }
    }

    public float addFuel
    {
        get
        {
            float addFuel_ = ability.floatValue("addFuel");
            return addFuel_;
        }
    }

    public float addFuelRate
    {
        get
        {
            float addFuelRate_ = ability.floatValue("addFuelRate");
            return addFuelRate_;
        }
    }

    public float addAttack
    {
        get
        {
            float addAttack_ = ability.floatValue("addAttack");
            return addAttack_;
        }
    }

    public int skillId
    {
        get
        {
            // Takes the first entry of skillConfig as the monster's skill.
            return skillConfig.Values.First().toDictionary().intValue("skillId");
        }
    }

    public int maxSkillLevel
    {
        get
        {
            // The size of that first skill's "levels" list is the highest skill level.
            List<object> levels = skillConfig.Values.First().toDictionary().listValue("levels");
            return levels.Count;
        }
    }

    public void ReloadData(Dictionary<string, object> userMonster)
    {
        monsterId = userMonster.intValue("monsterId");
        skinId = userMonster.intValue("skinId");
        defaultGrade = userMonster.intValue("defaultGrade");
        order = userMonster.intValue("order");
        config = userMonster;
        skillConfig = userMonster.dictionaryValue("skillConfig");
        ability = userMonster.dictionaryValue("ability");
        levelConfig = userMonster.listValue("levelConfig");
    }

    public override object copy()
    {
        MonsterData monsterData = base.copy() as MonsterData;
        monsterData.monsterId = monsterId;
        monsterData.skinId = skinId;
        monsterData.defaultGrade = defaultGrade;
        monsterData.config = DictionaryConvert.copy(config);
        monsterData.skillConfig = DictionaryConvert.copy(skillConfig);
        monsterData.ability = DictionaryConvert.copy(ability);
        monsterData.levelConfig = ListConvert.copy(levelConfig);
        return monsterData;
    }

    public Dictionary<string, object> GetSkillConfig(int skillId, int level)
    {
        // skillConfig is keyed by the skill id as a string.
        if (skillConfig.ContainsKey(skillId.toString()))
        {
            Dictionary<string, object> skillItemConfig = skillConfig.dictionaryValue(skillId.toString());
            List<object> levels = skillItemConfig.listValue("levels");
            // Levels are 1-based. With 3 entries, level 3 returns levels[2], while level 0 or 4
            // falls through to null.
            if (level <= levels.Count && level != 0)
            {
                return levels[level - 1].toDictionary();
            }
        }

        return null;

    }

    public Dictionary<string, object> GetLevelConfig(int level, int grade)
    {
        // levelConfig holds one entry per grade, 1-based, and each entry has its own 1-based
        // "levels" list. For example, grade 2 and level 5 read levelConfig[1].levels[4].
        if (grade <= levelConfig.Count && grade != 0)
        {
            Dictionary<string, object> levelItemConfig = levelConfig[grade - 1].toDictionary();
            List<object> levels = levelItemConfig.listValue("levels");
            if (level <= levels.Count && level != 0)
            {
                return levels[level - 1].toDictionary();
            }

            // A valid grade with an out-of-range level also gives null.
            return null;

        }
        return null;
    }

}
