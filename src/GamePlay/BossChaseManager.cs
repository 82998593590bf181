/*
 * Builds a chase skill and its parameters for each boss stage from a dictionary of skill entries.
 * For each entry key, loadConfig(dict) first searches the numbered stage tables of the shared
 * chase config for the resolved skill name. Failing that, it asks the boss to split a stage out of
 * the name and looks the skill up in the "common" table. Results are kept in _totalSkills by stage
 * string and in _skillConfigs by entry key. The getters and triggerSkill read these for
 * boss.stageString, so that stage must have been loaded or the dictionary lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
public class BossChaseManager
{
	private Dictionary<string, Dictionary<string, BossChaseConfigObject>> _config;
	private Dictionary<string, UnitSkillConfigObject> _totalSkills;
	private Dictionary<string, BossChaseConfigObject> _skillConfigs;

	public Boss boss;
	public int maxStage;
	public int minStage;

	public BossChaseManager()
	{
		_config = SingletonData<DataUtils>.Instance.bossChases;
		_totalSkills = new Dictionary<string, UnitSkillConfigObject> ();
		_skillConfigs = new Dictionary<string, BossChaseConfigObject> ();
	}

	public BossChaseManager(Boss boss) : this()
	{
		this.boss = boss;
	}

	public void loadConfig(Dictionary<string, object> dict)
	{
		_totalSkills.Clear ();
		maxStage = 1;
		minStage = 1;
		// Indexing throws if the chase config has no "common" entry.
		Dictionary<string, BossChaseConfigObject> commonConfig = _config ["common"];
		foreach (KeyValuePair<string, object> pair in dict) {
			var key = pair.Key;
			// Entries whose value does not convert to a list are skipped.
			var values = ObjectConvert.toList(pair.Value);
			if (values == null) {
				continue;
			}

			string actualSkill = null;
			boss.resolveName (key, out actualSkill);

			int stage = 0;
			BossChaseConfigObject skillConfig = null;
			foreach(KeyValuePair<string, Dictionary<string, BossChaseConfigObject>> pair2 in _config) {
				var skillStage = pair2.Key;
				if (skillStage == "common") {
					continue;
				}
				// The first numbered table containing the name wins; if none does, stage stays 0
				// and the else branch tries the common table.
				if(pair2.Value.TryGetValue(actualSkill, out skillConfig)) {
					stage = ObjectConvert.toInt (skillStage);
					break;
				}
			}
			if (stage > 0) {
				loadConfig(stage, key, actualSkill, values, skillConfig);
			} else {
				string skill = null;
				// Entries are skipped when the boss can't resolve a stage from the name or the
				// common table lacks the skill.
				bool isStage = boss.resolveName(actualSkill, out skill, ref stage);
				if (!isStage) {
					continue;
				}
				if (!commonConfig.TryGetValue(skill, out skillConfig)) {
					continue;
				}
				loadConfig(stage, key, skill, values, skillConfig);
			}
		}
	}

	private bool loadConfig(int stage, string skill, string actualSkill, List<object> skillObj, BossChaseConfigObject skillConfig) {

		var stageKey = stage.ToString();
		UnitSkillConfigObject value;
		if (!_totalSkills.TryGetValue(stageKey, out value)) {
			value = new UnitSkillConfigObject ();
			// One object per stage: a later entry that lands on the same stage overwrites its
			// skill and parameters.
			_totalSkills [stageKey] = value;
		}

		// The list is copied and its first element replaced by a copied dictionary, so adding the
		// two name keys leaves the caller's data unchanged.
		var copyConfig = ListConvert.copy (skillObj);
		var dict = DictionaryConvert.copy (ListConvert.dictionaryValue (copyConfig));
		copyConfig [0] = dict;
		dict ["otherConfigName"] = actualSkill;
		dict ["actualSkillName"] = skill;

		value.skill = skill;
		value.parameters = copyConfig;
		// Keyed by the original entry key, the same value stored in value.skill, which
		// getCurrentChaseConfig looks up through getChaseSkill.
		_skillConfigs[skill] = skillConfig;

		maxStage = Mathf.Max (maxStage, stage);
		// Both bounds start at 1, so maxStage is at least 1 and minStage at most 1.
		minStage = Mathf.Min (minStage, stage);
		return true;
	}

	private string getChaseSkill(string stage)
	{
		var skillObj = _totalSkills[stage];
		return skillObj.skill;
	}

	public BossChaseConfigObject getCurrentChaseConfig()
	{
		var skill = getChaseSkill(boss.stageString);
		return _skillConfigs [skill];
	}

	public UnitSkillConfigObject getChaseParams()
	{
		return _totalSkills [boss.stageString];
	}

	public Dictionary<string, object> getChaseConfig(string stageKey)
	{
		var skillObj = _totalSkills[stageKey];
		return ObjectConvert.toDictionary (skillObj.parameters [0]);
	}

	public void triggerSkill()
	{
		var config = getCurrentChaseConfig ();
		// The boss method is found by name, "trigger" plus the config's func, and invoked with no
		// arguments.
		string methodName = "trigger" + config.func;
		boss.invokeMethod (methodName, null);
	}

}
}
