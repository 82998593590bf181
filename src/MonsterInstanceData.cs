/*
 * Describes one owned monster. ReloadData copies its fields from a user-monster dictionary and
 * links the shared MonsterData from MonsterDataHandler. Each stat getter adds three parts through
 * GetLevelAndGradeAddition: the base ability value, the row for the current level and grade, and
 * the row for the current skill level. GetAttributeListShowItem compares those current stats with
 * the stats at another level, grade and skill, and builds UI rows with a key, title, value, icon
 * and color. DataBaseAddExpStatus works out the level and exp that would follow from adding exp,
 * without changing any field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;

public class MonsterInstanceData : NSObject
{
    /// <summary>
    /// A weak reference, so this instance does not keep MonsterData alive. The getter returns null
    /// when the reference is unset or the target has been collected, and every stat getter reads
    /// through it.
    /// </summary>
    private WeakReference _wrMonsterData;
    public int instanceId;
    public MonsterData monsterData
    {
        get { return _wrMonsterData == null ? null : (MonsterData)_wrMonsterData.Target; }
        set { _wrMonsterData = value != null ? new WeakReference(value) : null; }
    }
    public int monsterId;
    public int grade;
    public bool isNew;
    private int _exp;
    public int exp
    {
        get
        {
            // At max level, reads return the level cap whatever was stored, while the setter still
            // stores the raw value. Each read asks the handler for the current level table.
            if (isMaxLevel) { return maxExp; } //兼容可能出现的错误数据程序纠正
            return _exp;
        }
        set { _exp = value; }
    }
    public int level;
    public bool isFriend;
    public string friendName;
    public int friendId;

    public Dictionary<string, object> skills;
    public Dictionary<string, object> userMonsterData;

    public int maxExp
    {
        get
        {
            // The exp needed at the current level, looked up for this monsterId, grade and level.
            Dictionary<string, object> levelDict = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetLevelConfig(monsterId, grade, level);
            return levelDict.intValue("exp");
        }
    }
    public int addExp
    {
        get
        {
            // Looked up by grade and level only, not by monsterId, as is costGold below.
            return DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetAddExp(grade, level);
        }
    }

    public int costGold
    {
        get
        {
            return DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetCostGold(grade, level);
        }
    }

    public int addGold
    {
        get
        {
            // Passes the instance's own level, grade and skill, so each getter gives the current
            // total for its key.
            int levelAddGold = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addGold", "int").toInt();
            return levelAddGold;
        }
    }

    public float addGoldRate
    {
        get
        {
            float addGoldRate_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addGoldRate", "float").toFloat();
            return addGoldRate_;
        }
    }

    public int addScore
    {
        get
        {
            int addScore_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addScore", "int").toInt();
            return addScore_;
        }
    }

    public float addScoreRate
    {
        get
        {
            float addScoreRate_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addScoreRate", "float").toFloat();
            return addScoreRate_;
        }
    }

    public float addFuel    //油量
    {
        get
        {
            float addFuel_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addFuel", "float").toFloat();
            return addFuel_;
        }
    }

    public float addFuelRate
    {
        get
        {
            float addFuelRate_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addFuelRate", "float").toFloat();
            return addFuelRate_;
        }
    }

    public float addAttack
    {
        get
        {
            float addAttack_ = GetLevelAndGradeAddition(level, grade, monsterData.skillId, skillLevel, "addAttack", "float").toFloat();
            return addAttack_;
        }
    }

    public int maxLevel
    {
        get
        {
            // The number of level rows for the current grade. Unlike GetMaxLevel, it takes no
            // grade argument.
            Dictionary<string, object> gradeDict = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetLevelConfig(monsterId, grade);
            List<object> levels = gradeDict.listValue("levels");
            return levels.Count;
        }
    }

    public bool isMaxLevel
    {
        get
        {
            return level == maxLevel;
        }
    }

    public int maxGrade
    {
        get
        {
            // The number of grade entries in the monster's "levelConfig" table.
            List<object> gradeArr = monsterData.config.listValue("levelConfig");
            return gradeArr.Count;
        }
    }

    public bool isMaxGrade
    {
        get
        {
            return grade == maxGrade;
        }
    }

    public int skillLevel
    {
        get
        {
            // With no skills dictionary the skill level counts as 1.
            if (skills == null)
            {
                return 1;
            }

            // Reads the level of the first skill entry, which matches the single skill that
            // MonsterData.skillId assumes.
            return skills.Values.First().toDictionary().intValue("level");

        }
    }

    public bool isMaxSkillLevel
    {
        get
        {
            // Uses >= so a stored level above the table size still counts as max.
            return skillLevel >= monsterData.maxSkillLevel;
        }
    }

    public void ReloadData()
    {
        // Refetches by instanceId, so instanceId must already be set.
        var userMonster = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetUserData(instanceId);
        ReloadData(userMonster);
    }

    public void ReloadData(Dictionary<string, object> userMonster)
    {
        // Kept by reference and read later by DataBaseAddExpStatus. The friend fields are not
        // touched here.
        userMonsterData = userMonster;
        monsterId = userMonster.intValue("monsterId");
        // monsterData is resolved right after monsterId so that stat getters used later can find
        // the shared definition.
        monsterData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterData(monsterId);
        instanceId = userMonster.intValue("instanceId");
        grade = userMonster.intValue("grade");
        isNew = userMonster.boolValue("isNew");
        level = userMonster.intValue("level");
        exp = userMonster.intValue("exp");
        skills = userMonster.dictionaryValue("skills");
    }

    /// <summary>
    /// Like maxLevel, but for any grade, for example to preview the next grade.
    /// </summary>
    public int GetMaxLevel(int grade)
    {
        Dictionary<string, object> gradeDict = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetLevelConfig(monsterId, grade);
        List<object> levels = gradeDict.listValue("levels");
        return levels.Count;
    }

    /// <summary>
    /// Adds the base ability value, the level and grade row, and the skill-level row for one key. A
    /// missing row adds nothing. For example, base addGold 10, level row 5 and skill row 3 give a
    /// boxed int 18. Any type other than "int" sums as float, so callers unbox with toInt or
    /// toFloat to match.
    /// </summary>
    public object GetLevelAndGradeAddition(int level, int grade, int skillId, int skillLevel, string key, string type)
    {
        if (type.Equals("int"))
        {
            int a = monsterData.ability.intValue(key);
            var levelConfig_ = monsterData.GetLevelConfig(level, grade);
            if (levelConfig_ != null)
            {
                int l = levelConfig_.intValue(key);
                a += l;
            }

            var skillLevelConfig = monsterData.GetSkillConfig(skillId, skillLevel);
            if (skillLevelConfig != null)
            {
                int sl = skillLevelConfig.intValue(key);
                a += sl;
            }
            return a;
        }
        else
        {
            float b = monsterData.ability.floatValue(key);
            var levelConfig_ = monsterData.GetLevelConfig(level, grade);
            if (levelConfig_ != null)
            {
                float l = levelConfig_.floatValue(key);
                b += l;
            }

            var skillLevelConfig = monsterData.GetSkillConfig(skillId, skillLevel);
            if (skillLevelConfig != null)
            {
                float sl = skillLevelConfig.floatValue(key);
                b += sl;
            }
            return b;
        }
    }

    public List<Dictionary<string, object>> GetAttributeList()
    {
        List<Dictionary<string, object>> attributeArr = new List<Dictionary<string, object>>();

        // This order is the order of the rows. Keys whose current and base values are both 0 or
        // below yield no row.
        foreach (string attributeKet in new string[] {
            "addFuel",
            "addFuelRate",
            "addScore",
            "addScoreRate",
            "addGold",
            "addGoldRate",
            "addAttack"
        })
        {
            // Grade 0 makes GetLevelConfig return null, so the second value is the base ability
            // plus any skill row stored under key "0". With "none", only the current value goes
            // into the title.
            Dictionary<string, object> attributeDict = GetAttributeListShowItem(attributeKet, 0, 0, 0, 0, "none");
            if (attributeDict != null)
            {
                attributeArr.Add(attributeDict);
            }
        }

        return attributeArr;
    }

    public List<Dictionary<string, object>> GetAttributeListWithCompare(int level, int grade, int skillId, int skillLevel, string computeType)
    {
        List<Dictionary<string, object>> attributeArr = new List<Dictionary<string, object>>();

        foreach (string attributeKet in new string[] { 
            "addFuel",
            "addFuelRate",
            "addScore",
            "addScoreRate",
            "addGold",
            "addGoldRate",
            "addAttack"
        })
        {
            // The caller passes a target level, grade and skill to preview against the current
            // stats, and chooses the display mode.
            Dictionary<string, object> attributeDict = GetAttributeListShowItem(attributeKet, level, grade, skillId, skillLevel, computeType);
            if (attributeDict != null)
            {
                attributeArr.Add(attributeDict);
            }
        }

        return attributeArr;
    }

    public Dictionary<string, object> GetAttributeListShowItem(string key, int level, int grade, int skillId, int skillLevel, string computeType)
    {
        // Unity Color takes components from 0 to 1, hence the division by 255.
        Color whiteColor = new Color(1.0f, 1.0f, 1.0f);
        Color redColor = new Color(255f / 255.0f, 62f / 255.0f, 25f / 255.0f);
        Color greenColor = new Color(176f / 255.0f, 221f / 255.0f, 60f / 255.0f);
        // The color goes green when the target value is above the current one, red when it is
        // below, and white when they are equal.
        Color titleColor = whiteColor;
        string title = string.Empty, value = string.Empty;
        string attributeKey = string.Empty;
        string icon = string.Empty;
        bool hasValue = false;
        if (key.Equals("addFuel"))
        {
            // Current value (from the property) versus target value (from the arguments), for each
            // key below.
            float addFuel1 = addFuel;
            attributeKey = "fuel";
            icon = UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon");

            float addFuel2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "float").toFloat();

            float varitionAddFuel = addFuel2 - addFuel1;

            // A row is hidden only when both values are 0 or below.
            hasValue = addFuel1 > 0 || addFuel2 > 0;

            if (varitionAddFuel > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddFuel < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            // Example: current 120 and target 150 give title "120" and value "+30" in green. Fuel
            // numbers go through Common.FuelTOIntValue before display.
            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddFuel > 0)
                {
                    title = Common.FuelTOIntValue(addFuel1).toString();
                    // A "+" is added only for a positive delta, since a negative number already
                    // prints its minus sign.
                    value = string.Format("+{0}", Common.FuelTOIntValue(varitionAddFuel));
                }
                else if (varitionAddFuel < 0)
                {
                    title = Common.FuelTOIntValue(addFuel1).toString();
                    value = Common.FuelTOIntValue(varitionAddFuel).toString();
                }
                else
                {
                    title = Common.FuelTOIntValue(addFuel1).toString();
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                // Shows both absolute values side by side, with no sign.
                title = Common.FuelTOIntValue(addFuel1).toString();
                value = Common.FuelTOIntValue(addFuel2).toString();
            }
            else
            {
                // For any other mode, including "none", the value stays empty and only the current
                // value shows.
                title = Common.FuelTOIntValue(addFuel1).toString();
            }
        }
        else if (key.Equals("addFuelRate"))
        {
            float addFuelRate1 = addFuelRate;
            attributeKey = "fuel";
            icon = UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon");

            float addFuelRate2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "float").toFloat();

            float varitionAddFuelRate = addFuelRate2 - addFuelRate1;

            hasValue = addFuelRate1 > 0 || addFuelRate2 > 0;

            if (varitionAddFuelRate > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddFuelRate < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            // Rates are stored as fractions and shown as rounded percents. For example, 0.15
            // becomes "15%". The delta is rounded from the unrounded difference, so 0.124 against
            // 0.136 shows "12%" and "14%" with "+1%".
            float actualAddFuelRate1 = addFuelRate1 * 100f;
            string actualAddFuelRate1Str = string.Format("{0}%", Mathf.RoundToInt(actualAddFuelRate1));
            float actualAddFuelRate2 = addFuelRate2 * 100f;
            string actualAddFuelRate2Str = string.Format("{0}%", Mathf.RoundToInt(actualAddFuelRate2));
            float varitionActualAddFuelRate = varitionAddFuelRate * 100f;
            string varitionActualAddFuelRateStr = string.Format("{0}%", Mathf.RoundToInt(varitionActualAddFuelRate));

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddFuelRate > 0)
                {
                    title = actualAddFuelRate1Str;
                    value = string.Format("+{0}", varitionActualAddFuelRateStr);
                }
                else if (varitionAddFuelRate < 0)
                {
                    title = actualAddFuelRate1Str;
                    value = varitionActualAddFuelRateStr;
                }
                else
                {
                    title = actualAddFuelRate1Str;
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = actualAddFuelRate1Str;
                value = actualAddFuelRate2Str;
            }
            else
            {
                title = actualAddFuelRate1Str;
            }
        }
        else if (key.Equals("addScore"))
        {
            int addScore1 = addScore;
            attributeKey = "score";
            icon = UIPackage.NormalizeURL("ui://Resource_Icon/ScoreAddIcon");

            // Score and gold are ints, so the delta prints exactly, with no rounding.
            int addScore2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "int").toInt();

            int varitionAddScore = addScore2 - addScore1;

            hasValue = addScore1 > 0 || addScore2 > 0;

            if (varitionAddScore > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddScore < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddScore > 0)
                {
                    title = addScore1.toString();
                    value = string.Format("+{0}", varitionAddScore);
                }
                else if (varitionAddScore < 0)
                {
                    title = addScore1.toString();
                    value = varitionAddScore.toString();
                }
                else
                {
                    title = addScore1.toString();
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = addScore1.toString();
                value = addScore2.toString();
            }
            else
            {
                title = addScore1.toString();
            }
        }
        else if (key.Equals("addScoreRate"))
        {
            // Follows the same percent scheme as the fuel rate, under the "score" key.
            float addScoreRate1 = addScoreRate;
            attributeKey = "score";
            icon = UIPackage.NormalizeURL("ui://Resource_Icon/ScoreAddIcon");

            float addScoreRate2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "float").toFloat();

            float varitionAddScoreRate = addScoreRate2 - addScoreRate1;

            hasValue = addScoreRate1 > 0 || addScoreRate2 > 0;

            if (varitionAddScoreRate > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddScoreRate < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            float actualAddScoreRate1 = addScoreRate1 * 100f;
            string actualAddScoreRate1Str = string.Format("{0}%", Mathf.RoundToInt(actualAddScoreRate1));
            float actualAddScoreRate2 = addScoreRate2 * 100f;
            string actualAddScoreRate2Str = string.Format("{0}%", Mathf.RoundToInt(actualAddScoreRate2));
            float varitionActualAddScoreRate = varitionAddScoreRate * 100f;
            string varitionActualAddScoreRateStr = string.Format("{0}%", Mathf.RoundToInt(varitionActualAddScoreRate));

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddScoreRate > 0)
                {
                    title = actualAddScoreRate1Str;
                    value = string.Format("+{0}", varitionActualAddScoreRateStr);
                }
                else if (varitionAddScoreRate < 0)
                {
                    title = actualAddScoreRate1Str;
                    value = varitionActualAddScoreRateStr;
                }
                else
                {
                    title = actualAddScoreRate1Str;
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = actualAddScoreRate1Str;
                value = actualAddScoreRate2Str;
            }
            else
            {
                title = actualAddScoreRate1Str;
            }
        }
        else if (key.Equals("addGold"))
        {
            int addGold1 = addGold;
            attributeKey = "gold";
            icon = UIPackage.NormalizeURL("ui://Resource_Icon/GoldAddIcon");

            // Gold follows the same int path as score.
            int addGold2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "int").toInt();

            int varitionAddGold = addGold2 - addGold1;

            hasValue = addGold1 > 0 || addGold2 > 0;

            if (varitionAddGold > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddGold < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddGold > 0)
                {
                    title = addGold1.toString();
                    value = string.Format("+{0}", varitionAddGold);
                }
                else if (varitionAddGold < 0)
                {
                    title = addGold1.toString();
                    value = varitionAddGold.toString();
                }
                else
                {
                    title = addGold1.toString();
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = addGold1.toString();
                value = addGold2.toString();
            }
            else
            {
                title = addGold1.toString();
            }
        }
        else if (key.Equals("addGoldRate"))
        {
            // Gold rate follows the same percent scheme as the other rates.
            float addGoldRate1 = addGoldRate;
            attributeKey = "gold";
            icon = UIPackage.NormalizeURL("ui://Resource_Icon/GoldAddIcon");

            float addGoldRate2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "float").toFloat();

            float varitionAddGoldRate = addGoldRate2 - addGoldRate1;

            hasValue = addGoldRate1 > 0 || addGoldRate2 > 0;

            if (varitionAddGoldRate > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddGoldRate < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            float actualAddGoldRate1 = addGoldRate1 * 100f;
            string actualAddGoldRate1Str = string.Format("{0}%", Mathf.RoundToInt(actualAddGoldRate1));
            float actualAddGoldRate2 = addGoldRate2 * 100f;
            string actualAddGoldRate2Str = string.Format("{0}%", Mathf.RoundToInt(actualAddGoldRate2));
            float varitionActualAddGoldRate = varitionAddGoldRate * 100f;
            string varitionActualAddGoldRateStr = string.Format("{0}%", Mathf.RoundToInt(varitionActualAddGoldRate));

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddGoldRate > 0)
                {
                    title = actualAddGoldRate1Str;
                    value = string.Format("+{0}", varitionActualAddGoldRateStr);
                }
                else if (varitionAddGoldRate < 0)
                {
                    title = actualAddGoldRate1Str;
                    value = varitionActualAddGoldRateStr;
                }
                else
                {
                    title = actualAddGoldRate1Str;
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = actualAddGoldRate1Str;
                value = actualAddGoldRate2Str;
            }
            else
            {
                title = actualAddGoldRate1Str;
            }
        }
        else if (key.Equals("addAttack"))
        {
            float addAttack1 = addAttack;
            attributeKey = "attack";
            icon = UIPackage.NormalizeURL("ui://Resource_Icon/AttackIcon");

            float addAttack2 = GetLevelAndGradeAddition(level, grade, skillId, skillLevel, key, "float").toFloat();

            // The color follows the unrounded delta. For example, 10.2 against 10.5 gives a green
            // title with value "+0".
            float varitionAddAttack = addAttack2 - addAttack1;

            hasValue = addAttack1 > 0 || addAttack2 > 0;

            if (varitionAddAttack > 0)
            {
                titleColor = greenColor;
            }
            else if (varitionAddAttack < 0)
            {
                titleColor = redColor;
            }
            else
            {
                titleColor = whiteColor;
            }

            if (computeType.Equals("adder-subtractor")) //兼容目前我们方式，我们要求是数 + 变化量后的数
            {
                if (varitionAddAttack > 0)
                {
                    title = Mathf.RoundToInt(addAttack1).toString();
                    value = string.Format("+{0}", Mathf.RoundToInt(varitionAddAttack));
                }
                else if (varitionAddAttack < 0)
                {
                    title = Mathf.RoundToInt(addAttack1).toString();
                    value = Mathf.RoundToInt(varitionAddAttack).toString();
                }
                else
                {
                    title = Mathf.RoundToInt(addAttack1).toString();
                }
            }
            else if (computeType.Equals("compare")) //兼容战斗力对比方式，我们要求是数1 数2
            {
                title = Mathf.RoundToInt(addAttack1).toString();
                value = Mathf.RoundToInt(addAttack2).toString();
            }
            else
            {
                title = Mathf.RoundToInt(addAttack1).toString();
            }
        }
        else
        {
            // An unknown key returns null, the same as a hidden row, and the list builders skip
            // it.
            return null;
        }

        // The row keys are "key", "title", "value", "icon" and "color", and "color" holds a
        // UnityEngine.Color.
        return hasValue ? new Dictionary<string, object>()
        {
            {
                "key",attributeKey
            },
            {
                "title",title
            },
            {
                "value",value
            },
            {
                "icon",icon
            },
            {
                "color",titleColor
            }
        } : null;
    }

    public override object copy()
    {
        // The copy shares the same MonsterData through its own weak reference. The dictionaries
        // are copied through DictionaryConvert.
        MonsterInstanceData monsterInstanceData = base.copy() as MonsterInstanceData;
        monsterInstanceData.monsterId = monsterId;
        monsterInstanceData.monsterData = monsterData;
        monsterInstanceData.instanceId = instanceId;
        monsterInstanceData.grade = grade;
        monsterInstanceData.isNew = isNew;
        // Copied through the getter, so at max level the copy stores maxExp rather than the raw
        // stored value.
        monsterInstanceData.exp = exp;
        monsterInstanceData.level = level;
        monsterInstanceData.skills = DictionaryConvert.copy(skills);
        monsterInstanceData.userMonsterData = DictionaryConvert.copy(userMonsterData);
        return monsterInstanceData;
    }

    /// <summary>
    /// Works out, without changing any field, where adding addExp would leave the monster. It
    /// returns level, exp, addExp and the cap for the resulting level.
    /// </summary>
    public Dictionary<string, object> DataBaseAddExpStatus(int addExp)
    {
        if (userMonsterData == null)
        {
            // With no user dictionary, the current state is returned with exp not increased.
            return new Dictionary<string, object>
            {
                { "level", level },
                { "exp", exp },
                { "addExp",addExp },
                { "maxExp",maxExp }
            };
        }

        // Starts from the stored dictionary values, but the first cap comes from maxExp, which
        // uses the level field, so the two sources should agree.
        int newExp = userMonsterData.intValue("exp");
        int newLevel = userMonsterData.intValue("level");
        int tempExp = newExp + addExp;
        int tempMaxExp = maxExp;
        bool canAddLevel = true;
        // Example: cap 100, stored exp 80 and addExp 150 give 230. That is at least 100, so exp
        // becomes 130 and the level goes up by one. If the new cap is 200, then 130 is below it
        // and the loop stops at level+1 with exp 130 and maxExp 200.
        while (canAddLevel)
        {
            if (tempExp >= tempMaxExp)
            {
                tempExp -= tempMaxExp;
                // Math.Min keeps the level inside the table for this grade.
                newLevel = Math.Min(newLevel + 1, maxLevel);
                Dictionary<string, object> newLevelDict = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetLevelConfig(monsterId, grade, newLevel);
                tempMaxExp = newLevelDict.intValue("exp");
                if (newLevel == maxLevel)
                {
                    // Reaching max level drops any leftover exp and ends the loop, so a large
                    // addExp cannot go past the cap.
                    tempExp = 0;
                    canAddLevel = false;
                }
            }
            else
            {
                canAddLevel = false;
            }
        }

        // tempMaxExp is the cap of the level reached, or the current cap when no level was gained.
        return new Dictionary<string, object>
        {
            { "level", newLevel },
            { "exp", tempExp },
            { "addExp",addExp },
            { "maxExp",tempMaxExp }
        };
    }
}
