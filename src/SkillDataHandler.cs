/*
 * Turns loosely typed skill configuration dictionaries into level-specific skill data.
 * SkillConfigObject turns three optional string lists into integer arrays, with a flag for each
 * telling whether it has any entries. SkillDataHandler loads the main skill table and a separate
 * skin-skill list when it is constructed. Lookups find a skill's entry in the "csvSkills" or
 * "luaSkills" section and build the data for a requested level. Level numbers are 1-based
 * throughout, and skin skills are located by their position in the list rather than by a key.
 */
using System;
using System.Collections.Generic;

public class SkillConfigObject {
    public System.Int32[] canInterrupt = null;
    public System.Int32[] canPause = null;
    public System.Int32[] canPreventBy = null;

    /// <summary>
    /// Each flag is true only when its array is non-null and has at least one element. Because
    /// getList returns null for a missing or empty list, an empty list also leaves the flag false.
    /// </summary>
    public System.Boolean canInterruptExist = false;
    public System.Boolean canPauseExist = false;
    public System.Boolean canPreventByExist = false;

    public SkillConfigObject(Dictionary<string, object> parameters) {
        this.canInterrupt = this.getList(DictionaryConvert.listValue(parameters, "canInterrupt"));
        this.canPause = this.getList(DictionaryConvert.listValue(parameters, "canPause"));
        this.canPreventBy = this.getList(DictionaryConvert.listValue(parameters, "canPreventBy"));

        this.canInterruptExist = (this.canInterrupt != null && this.canInterrupt.Length > 0);
        this.canPauseExist = (this.canPause != null && this.canPause.Length > 0);
        this.canPreventByExist = (this.canPreventBy != null && this.canPreventBy.Length > 0);
    }

    /// <summary>
    /// Each element is read as a string and replaced by that string's GetHashCode value, so the
    /// arrays hold hash codes rather than the original text.
    /// </summary>
    private System.Int32[] getList(List<object> os) {
        if (os == null || os.Count == 0) {
            return null;
        }

        List<System.Int32> outputs = new List<System.Int32>();
        foreach (string str in os) {
            outputs.Add(str.GetHashCode());
        }
        return outputs.ToArray();
    }
}

sealed class SkillDataHandler : DataHandler<SkillDataHandler, Dictionary<string, object>> {
    List<object> _skinSkillConfig;
    public SkillDataHandler() :
        base() {
        // The table name and relative URL are set before the parameterless LoadConfig runs. The
        // skin list is then read from its own file through the generic overload.
        this._tableName = "skill";
        this._configRelativeURL = "skill.json";
        this.LoadConfig();
        this._skinSkillConfig = this.LoadConfig<List<object>>("skinSkill.json");
    }

    public Dictionary<string, object> GetSkillConfig(int skillId) {
        string skillType = null;
        return this.GetSkillConfig(skillId, out skillType);
    }

    /// <summary>
    /// The key is the decimal text of skillId. The "csvSkills" section is searched first, so an id
    /// present in both sections resolves to its csv entry. The out value records which section
    /// matched and is null when neither does.
    /// </summary>
    private Dictionary<string, object> GetSkillConfig(int skillId, out string skillType) {
        Dictionary<string, object> csvSkills = DictionaryConvert.dictionaryValue(this._config, "csvSkills");
        if (csvSkills != null) {
            Dictionary<string, object> csvSkill = DictionaryConvert.dictionaryValue(csvSkills, skillId.ToString());
            if (csvSkill != null) {
                skillType = "csvSkills";
                return ObjectConvert.toDictionary(csvSkill);
            }
        }
        Dictionary<string, object> luaSkills = DictionaryConvert.dictionaryValue(this._config, "luaSkills");
        if (luaSkills != null) {
            Dictionary<string, object> luaSkill = DictionaryConvert.dictionaryValue(luaSkills, skillId.ToString());
            if (luaSkill != null) {
                skillType = "luaSkills";
                return ObjectConvert.toDictionary(luaSkill);
            }
        }
        skillType = null;
        return null;
    }

    public Dictionary<string, object> GetSkillLevelInfo(int skillId, int level) {
        string skillType = null;
        Dictionary<string, object> skillDetail = this.GetSkillConfig(skillId, out skillType);
        if (skillDetail == null) {
            return null;
        }

        // Levels above the number of entries give null. Level 3, for instance, needs at least
        // three entries.
        List<object> levels = DictionaryConvert.listValue(skillDetail, "levels");
        if (level > levels.Count) {
            return null;
        }
        // Lua skills use only the requested level's own entry. Every skill-level key except
        // "levels" and "name" is then copied onto it, replacing any same-named key from the level.
        if (skillType == "luaSkills") {
            Dictionary<string, object> levelInfo = DictionaryConvert.copy(ObjectConvert.toDictionary(levels[level - 1]));
            foreach (string k in skillDetail.Keys) {
                if (k == "levels" || k == "name") {
                    continue;
                }
                levelInfo[k] = skillDetail[k];
            }
            return levelInfo;
        }

        Dictionary<string, object> outputs = DictionaryConvert.copy(ObjectConvert.toDictionary(levels[0]));
        // The loop starts at index 1 because levels[0] is the base copy, and it ends at index
        // level - 1. For level 4, the overlays applied are levels[1], levels[2] and levels[3]. Level 1
        // returns the base values unchanged.
        for (int i = 1; i < level; i++) {
            Dictionary<string, object> iterator = ObjectConvert.toDictionary(levels[i]);
            ObjectConvert.replaceValue(ref outputs, ref iterator);
        }
        outputs["id"] = skillId;
        return outputs;
    }

    /// <summary>
    /// The result is 0 when the skill or level is not found. Otherwise it takes the first key that
    /// getKeys returns once "id" is removed, then reads "effectTime" from the "stop" dictionary of
    /// the first effect listed under that key.
    /// </summary>
    public float GetSkillLevelInfoWithEffectTime(int skillId, int level) {
        float t = 0f;
        Dictionary<string, object> info = this.GetSkillLevelInfo(skillId, level);
        if (info != null) {
            Dictionary<string, object> timeInfo = DictionaryConvert.copy(info);
            timeInfo.Remove("id");
            string[] keys = DictionaryConvert.getKeys(timeInfo);
            string key = keys[0];
            List<Dictionary<string, object>> effects = timeInfo[key] as List<Dictionary<string, object>>;
            Dictionary<string, object> effect = effects[0];
            Dictionary<string, object> stop = ObjectConvert.toDictionary(effect["stop"]);
            t = DictionaryConvert.floatValue(stop, "effectTime");
        }
        return t;
    }

    public Dictionary<string, object> luaCallGetSkinSkillConfig(int skillId, int level) {
        Dictionary<string, object> skinInfo = this.getSkinSkillConfig(skillId);
        if (skinInfo == null) {
            return null;
        }
        List<object> skinLevels = DictionaryConvert.listValue(skinInfo, "levels");
        // The base is a deep copy of the first level. The "level" and "dps" values come from the
        // requested level, and the skill's top-level entries are then merged in.
        Dictionary<string, object> outputs = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(skinLevels[0]));
        Dictionary<string, object> skinLevel = ObjectConvert.toDictionary(skinLevels[level - 1]);
        outputs["level"] = level;
        outputs["dps"] = DictionaryConvert.intValue(skinLevel, "dps");
        DictionaryConvert.addEntriesFromDictionary(outputs, skinInfo);
        // Levels 1 through level are walked in order. The "skills" list is re-read from outputs
        // for each skin skill, so a skill appended from an earlier level is matched by later ones.
        // With level 3, a skillId listed in levels 1 and 3 ends with level 3's "level" value.
        for (int i = 0; i < level; i++) {
            Dictionary<string, object> skinLevelInfo = ObjectConvert.toDictionary(skinLevels[i]);
            List<object> skinSkills = DictionaryConvert.listValue(skinLevelInfo, "skills");
            foreach (Dictionary<string, object> skinSkill in skinSkills) {
                Dictionary<string, object> skill = null;
                List<object> skills = DictionaryConvert.listValue(outputs, "skills");
                foreach (Dictionary<string, object> s in skills) {
                    if (DictionaryConvert.intValue(skinSkill, "skillId") == DictionaryConvert.intValue(s, "skillId")) {
                        skill = s;
                        break;
                    }
                }
                if (skill == null) {
                    skills.Add(skinSkill);
                } else {
                    skill["level"] = DictionaryConvert.intValue(skinSkill, "level");
                }
            }
        }
        return outputs;
    }

    public Dictionary<string, object> luaCallGetSkinSkillLevelConfig(int skillId, int level) {
        Dictionary<string, object> skinInfo = this.getSkinSkillConfig(skillId);
        if (skinInfo == null) {
            return null;
        }
        // Level is 1-based, and values above the number of entries return null.
        List<Dictionary<string, object>> skinLevels = DictionaryConvert.objectValue(skinInfo, "levels") as List<Dictionary<string, object>>;
        if (level > skinLevels.Count) {
            return null;
        }
        return skinLevels[level - 1];
    }

    public Dictionary<string, object> luaCallGetMaxSkinSkillConfig(int skillId) {
        Dictionary<string, object> skinInfo = this.getSkinSkillConfig(skillId);
        if (skinInfo == null) {
            return null;
        }
        List<Dictionary<string, object>> skinLevels = DictionaryConvert.objectValue(skinInfo, "levels") as List<Dictionary<string, object>>;
        // Returns the last entry in "levels", which is the highest level.
        return skinLevels[skinLevels.Count - 1];
    }

    private Dictionary<string, object> getSkinSkillConfig(int skillId) {
        // skillId is a 1-based position in the skin list: id 3 reads the element at index 2. Ids
        // above the list's count return null.
        if (skillId > this._skinSkillConfig.Count) {
            return null;
        }
        return ObjectConvert.toDictionary(this._skinSkillConfig[skillId - 1]);
    }
}
