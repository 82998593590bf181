/*
 * Reads a hero's skill table from heroSkill.json and, for a given hero skill level, lists the
 * skills that level grants together with their SkillDataHandler level info.
 */
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

internal sealed class HeroSkillDataHandler : DataHandler<HeroSkillDataHandler, Dictionary<string, object>>
{

	public HeroSkillDataHandler() : base()
	{
		_configRelativeURL = "heroSkill.json";
		LoadConfig();
	}

	/**
	 * 获取技能等级信息
	 * 1. 从配置表中读取技能等级配置
	 * 2. 遍历技能等级配置，合并技能信息
	 */	
	public List<object> GetHeroSkillConfig(int skillId, int skillLevel)
	{
		var data = DictionaryConvert.dictionaryValue<string, object>(_config, ObjectConvert.toString(skillId, null), null);
		if (data != null)
		{
			var levels = DictionaryConvert.listValue<string, object>(data, "levels", null);
			// skillLevel is 1-based, so level 1 reads levels[0]; a level above the entry count, or
			// a skill id absent from config, returns null.
			if (skillLevel <= levels.Count)
			{
				var levelInfo = ObjectConvert.toDictionary(levels[skillLevel - 1], null);
				var skills = DictionaryConvert.listValue<string, object>(levelInfo, "skills", null);
				var rs = new List<object>();
				foreach (Dictionary<string, object> skill in skills)
				{
					int id = DictionaryConvert.intValue<string, object>(skill, "skillId", 0);
					int level = DictionaryConvert.intValue<string, object>(skill, "level", 0);

					// 获取技能等级信息
					var skillInfo = DataHandler<SkillDataHandler, Dictionary<string, object>>.Instance.GetSkillLevelInfo(id, level);
					// Skills for which SkillDataHandler has no level info are left out, so the
					// list can be shorter than the config's or empty.
					if (skillInfo != null)
					{
						var info = new Dictionary<string, object>();
						info.Add("skillId", id);
						info.Add("level", level);
						info.Add("skillConfig", skillInfo);
						rs.Add(info);
					}
				}
				return rs;
			}
		}
		return null;
	}
}
