/*
 * Holds one hero's state read from a dictionary and derives stats from a base block plus the
 * per-level and per-grade config rows fetched from HeroDataHandler. ReloadData fills the fields,
 * and the derived properties read basic, config and skills from what it set. Each stat property
 * uses the hero's real level and grade when unlocked, falls back to level 1 and grade 1 otherwise,
 * and converts the boxed value that GetLevelAndGradeAddition returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EduHeroData: NSObject
{
    /// <summary>
    /// The raw dictionary last passed to ReloadData.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> userData;

    public int heroId;
    public int skinId;
    public int grade;
    public int level;
    /// <summary>
    /// Backing value for exp; the getter ignores it at max level.
    /// </summary>
    int _exp;
    public int order;
    public bool isUnlock;

    public bool isFriend;
    public string friendName;
    public int friendId;

    public bool isRelay;

    public System.Collections.Generic.Dictionary<string, object> skills;
    public System.Collections.Generic.Dictionary<string, object> config;
    public System.Collections.Generic.Dictionary<string, object> basic;
    /// <summary>
    /// Starts as an empty string rather than null, and ReloadData passes the same default.
    /// </summary>
    public string rarity = string.Empty;

    public EduHeroData() {
    }

    public int exp {
        get {
            // At max level the reported exp is the full requirement of that level: if that level's
            // row needs 500, exp reads 500 whatever was stored.
            if (this.isMaxLevel) {
                return this.maxExp;
            } else {
                return _exp;
            }
        }

        set { _exp = value; }
    }

    public int maxExp {
        get {
            // Looks up the level row for this hero's current grade and level; a row without exp
            // gives 0.
            var config = HeroDataHandler.Instance.DataBaseGetLevelConfig(heroId, grade, level);

            return DictionaryConvert.intValue(config, "exp", 0);
        }
    }

    public float fuel {
        get {
            // Locked heroes are valued at level 1 and grade 1 instead of their stored level and
            // grade.
            if (this.isUnlock) {
                var unlockFuel = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(this.level, this.grade, "addFuel", "float"), 0);
                return unlockFuel;
            }

            // The addFuel key is mapped to basic's fuel key inside GetLevelAndGradeAddition.
            var fuel = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(1, 1, "addFuel", "float"), 0);
            return fuel;
        }
    }


    public float attack {
        get {
            if (this.isUnlock) {
                var unlockAttack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(this.level, this.grade, "attack", "float"), 0);
                return unlockAttack;
            }

            var attack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(1, 1, "attack", "float"), 0);
            return attack;
        }
    }

    public int addGold {
        get {
            if (this.isUnlock) {
                // Int stats ask for the int branch, so the boxed result is an int before toInt
                // converts it.
                var unlockAttack = ObjectConvert.toInt(this.GetLevelAndGradeAddition(this.level, this.grade, "addGold", "int"), 0);
                return unlockAttack;
            }

            var attack = ObjectConvert.toInt(this.GetLevelAndGradeAddition(1, 1, "addGold", "int"), 0);
            return attack;
        }
    }

    public float addGoldRate {
        get {
            if (this.isUnlock) {
                var unlockAttack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(this.level, this.grade, "addGoldRate", "float"), 0);
                return unlockAttack;
            }

            var attack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(1, 1, "addGoldRate", "float"), 0);
            return attack;
        }
    }

    public int addScore {
        get {
            if (this.isUnlock) {
                var unlockAttack = ObjectConvert.toInt(this.GetLevelAndGradeAddition(this.level, this.grade, "addScore", "int"), 0);
                return unlockAttack;
            }

            var attack = ObjectConvert.toInt(this.GetLevelAndGradeAddition(1, 1, "addScore", "int"), 0);
            return attack;
        }
    }

    public float addScoreRate {
        get {
            if (this.isUnlock) {
                var unlockAttack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(this.level, this.grade, "addScoreRate", "float"), 0);
                return unlockAttack;
            }

            var attack = ObjectConvert.toFloat(this.GetLevelAndGradeAddition(1, 1, "addScoreRate", "float"), 0);
            return attack;
        }
    }

    public int maxLevel {
        get {
            return this.GetMaxLevel(this.grade);
        }
    }

    public bool isMaxLevel {
        get {
            // Max level is the count of level rows for the current grade; for example, 30 rows
            // make level 30 the max.
            return this.level == this.maxLevel;
        }
    }

    public int maxGrade {
        get {
            // Counts gradeConfig in config, which ReloadData sets to the hero dictionary itself.
            var gradeConfig = DictionaryConvert.listValue(this.config, "gradeConfig", null);
            return gradeConfig.Count;
        }
    }

    public bool isMaxGrade {
        get {
            return this.grade == this.maxGrade;
        }
    }

    public int skillId {
        get {
            // Reads the entry for the first key in skills' enumeration order; with several skills,
            // that order decides which one is used.
            var data = ObjectConvert.toDictionary(this.skills[this.skills.Keys.First()], null);
            var skillId = DictionaryConvert.intValue(data, "skillId", 0);
            return skillId;
        }
    }

    public int skillLevel {
        get {
            var data = ObjectConvert.toDictionary(this.skills[this.skills.Keys.First()], null);
            var level = DictionaryConvert.intValue(data, "level", 0);
            return level;
        }
    }

    public int skillMaxLevel {
        get {
            var skillConfig = DictionaryConvert.dictionaryValue(this.config, "skillConfig", null);
            // skillConfig is keyed by the skill id as a string, so the id is converted before the
            // lookup.
            var skillDic = DictionaryConvert.dictionaryValue(skillConfig, ObjectConvert.toString(this.skillId, null), null);
            var skillLevels = DictionaryConvert.listValue(skillDic, "levels", null);
            var count = skillLevels.Count;
            return count;
        }
    }

    public bool isMaxSkillLevel {
        get {
            var skillConfig = DictionaryConvert.dictionaryValue(this.config, "skillConfig", null);
            var skillDic = DictionaryConvert.dictionaryValue(skillConfig, ObjectConvert.toString(this.skillId, null), null);
            var skillLevels = DictionaryConvert.listValue(skillDic, "levels", null);
            var count = skillLevels.Count;
            // Using >= means a skill level above the configured count also counts as maxed.
            return this.skillLevel >= count;
        }
    }

    public void ReloadData(Dictionary<string, object> data) {
        this.userData = data;
        this.heroId = DictionaryConvert.intValue(data, "heroId", 0);
        this.skinId = DictionaryConvert.intValue(data, "skinId", 0);
        this.grade = DictionaryConvert.intValue(data, "grade", 0);
        this.level = DictionaryConvert.intValue(data, "level", 0);
        // Goes through the exp setter, which stores the value unchanged in _exp.
        this.exp = DictionaryConvert.intValue(data, "exp", 0);
        this.order = DictionaryConvert.intValue(data, "order", 0);
        this.isUnlock = DictionaryConvert.boolValue(data, "unlock", false);
        // config and userData end up as the same dictionary, so grade and skill config are read
        // from the hero data itself.
        this.config = data;
        this.basic = DictionaryConvert.dictionaryValue(data, "basic", null);
        this.skills = DictionaryConvert.dictionaryValue(data, "skills", null);
        this.rarity = DictionaryConvert.stringValue(data, "rarity", string.Empty);
    }

    /// <summary>
    /// Starts from base.copy cast to EduHeroData, then assigns the fields one by one and passes
    /// each dictionary through DictionaryConvert.copy.
    /// </summary>
    public override object copy() {
        var copyHeroData = base.copy() as EduHeroData;
        copyHeroData.userData = DictionaryConvert.copy(this.userData);
        copyHeroData.heroId = this.heroId;
        copyHeroData.skinId = this.skinId;
        copyHeroData.grade = this.grade;
        copyHeroData.level = this.level;
        // This reads the exp getter, so the copy of a max-level hero stores maxExp as its exp.
        copyHeroData.exp = this.exp;
        copyHeroData.level = this.level;
        copyHeroData.order = this.order;
        copyHeroData.isUnlock = this.isUnlock;
        copyHeroData.skills = DictionaryConvert.copy(this.skills);
        copyHeroData.config = DictionaryConvert.copy(this.config);
        copyHeroData.basic = DictionaryConvert.copy(this.basic);
        copyHeroData.rarity = this.rarity;
        return copyHeroData;
    }

    /// <summary>
    /// Adds the base value from basic to the same key in the level row and the grade row for the
    /// given level and grade. For example, a basic attack of 10 plus 5 from the level row and 3
    /// from the grade row gives 18. The type "int" selects integer reads, and any other string
    /// takes the float path. The result is boxed, so callers convert it back.
    /// </summary>
    public object GetLevelAndGradeAddition(int level, int grade, string key, string type) {
        if (type.Equals("int")) {
            var value = DictionaryConvert.intValue(this.basic, key, 0);
            // For addFuel the base comes from basic's fuel key, while the level and grade rows are
            // still read with addFuel.
            if (key.Equals("addFuel")) {
                value = DictionaryConvert.intValue(this.basic, "fuel", 0);
            }

            var levelInfo = HeroDataHandler.Instance.DataBaseGetLevelConfig(heroId, grade, level);
            var gradeInfo = HeroDataHandler.Instance.DataBaseGetGradeConfig(heroId, grade);
            var levelValue = DictionaryConvert.intValue(levelInfo, key, 0);
            var gradeValue = DictionaryConvert.intValue(gradeInfo, key, 0);

            value += levelValue + gradeValue;

            return value;
        } else {
            var value = DictionaryConvert.floatValue(this.basic, key, 0);
            if (key.Equals("addFuel")) {
                value = DictionaryConvert.floatValue(this.basic, "fuel", 0);
            }

            var levelInfo = HeroDataHandler.Instance.DataBaseGetLevelConfig(heroId, grade, level);
            var gradeInfo = HeroDataHandler.Instance.DataBaseGetGradeConfig(heroId, grade);
            var levelValue = DictionaryConvert.floatValue(levelInfo, key, 0);
            var gradeValue = DictionaryConvert.floatValue(gradeInfo, key, 0);

            value += levelValue + gradeValue;

            return value;
        }
    }


    public int GetMaxLevel(int grade) {
        // Reads the levels list of the config for this hero and the given grade; its length is the
        // max level.
        var config = HeroDataHandler.Instance.DataBaseGetLevelConfig(this.heroId, grade);
        var levels = DictionaryConvert.listValue(config, "levels", null);

        return levels.Count;
    }


    /// <summary>
    /// Maps rarity to a sort weight from SS=1000 down to B=700, and -1 for anything else. It throws
    /// when rarity is null.
    /// </summary>
    public int GetRarityNumber() {
        int value = -1;

        if (rarity.Equals("SS")) {
            value = 1000;
        } else if (rarity.Equals("S")) {
            value = 900;
        } else if (rarity.Equals("A")) {
            value = 800;
        } else if (rarity.Equals("B")) {
            value = 700;
        }

        return value;
    }
}
