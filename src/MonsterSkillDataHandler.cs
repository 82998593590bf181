/*
 * Looks up one level of a monster skill in monsterSkill.json and expands that level's list of
 * skills. Each skill becomes a dictionary holding its id, its level and the level info that
 * SkillDataHandler returns for them. Returns null when the skill id is not in the table or the
 * requested level is beyond the levels list.
 */
using System;

using System.Collections.Generic;


public class MonsterSkillDataHandler : DataHandler<MonsterSkillDataHandler, Dictionary<string, object>>
{
    public MonsterSkillDataHandler()
    {
        _configRelativeURL = "monsterSkill.json";
        LoadConfig();
    }

    public List<object> GetMonsterSkillConfig(int skillId, int skillLevel)
    {
        Dictionary<string, object> dict = DictionaryConvert.dictionaryValue<string, object>(_config, ObjectConvert.toString(skillId), null);
        if (dict != null)
        {
            List<object> levels = DictionaryConvert.listValue<string, object>(dict, "levels", null);

            // skillLevel is 1-based: level 1 reads levels[0], and a level equal to Count reads the
            // last entry.
            if (skillLevel <= levels.Count)
            {
                Dictionary<string, object> levelDict = ObjectConvert.toDictionary(levels[skillLevel - 1]);

                List<object> skills = DictionaryConvert.listValue<string, object>(levelDict, "skills", null);

                List<object> skillList = new List<object>();

                foreach (Dictionary<string, object> skill in skills)
                {
                    int curSkillId = DictionaryConvert.intValue<string, object>(skill, "skillId", 0);

                    int curSkillLevel = DictionaryConvert.intValue<string, object>(skill, "level", 0);

                    Dictionary<string, object> skillInfo = DataHandler<SkillDataHandler, Dictionary<string, object>>.Instance.GetSkillLevelInfo(curSkillId, curSkillLevel);

                    // Skills whose level info cannot be found are dropped, so the result may be
                    // shorter than the configured list.
                    if (skillInfo != null)
                    {
                        Dictionary<string, object> skillDict = new Dictionary<string, object>();
                        skillDict.Add("skillId", curSkillId);
                        skillDict.Add("level", curSkillLevel);
                        skillDict.Add("skillConfig", skillInfo);

                        skillList.Add(skillDict);
                    }
                }

                return skillList;
            }
        }

        return null;
    }
}
