/*
 * Holds a battle unit's grade and its health, attack and defense. Each stat is split into a base
 * value from config and an added bonus, and the totals are clamped at zero. loadData must run
 * first: it reads the base values from the "basic" sub-dictionary, resets the bonuses and refills
 * current health. updateHealthByRate and updateHealthByHealth later reset base health from that
 * same stored dictionary. changeLives moves current health by a delta, keeping it between zero and
 * maxHealth.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
public class BattleUnitData : NSObject
{
	public int grade;
	public float originHealth;
	public float originAttack;
	public float originDefense;
	public float additionHealth;
	public float additionAttack;
	public float additionDefense;
	public float health;
	public float healthRate;
	public Dictionary<string, object> basicConfig;

	public float maxHealth
	{
		get {
			return Mathf.Max(0f, originHealth + additionHealth);
		}
	}

	public virtual float attack
	{
		get {
			return Mathf.Max(0f, originAttack + additionAttack);
		}
	}

	public float defense
	{
		get {
			return Mathf.Max(0f, originDefense + additionDefense);
		}
	}

	public override object copy ()
	{
		var copy = base.copy () as BattleUnitData;
		copy.grade = grade;
		copy.originHealth = originHealth;
		copy.originAttack = originAttack;
		copy.originDefense = originDefense;
		copy.additionHealth = additionHealth;
		copy.additionAttack = additionAttack;
		copy.additionDefense = additionDefense;
		copy.health = health;
		// basicConfig is assigned by reference, so the copy and the original share one dictionary.
		copy.basicConfig = basicConfig;
		copy.healthRate = healthRate;
		return copy;
	}

	public virtual void loadData(Dictionary<string, object> config)
	{
		grade = DictionaryConvert.intValue (config, "grade");
		Dictionary<string, object> dict = DictionaryConvert.dictionaryValue (config, "basic");
		var originHealth = DictionaryConvert.floatValue (dict, "health");
		// A negative configured health is stored as float.MaxValue, which gives this unit an
		// effectively unbounded maxHealth.
		this.originHealth = originHealth < 0 ? float.MaxValue : originHealth;
		this.originAttack = DictionaryConvert.floatValue (dict, "attack");
		this.originDefense = DictionaryConvert.floatValue (dict, "defense");
		this.additionHealth = 0;
		this.additionAttack = 0;
		this.additionDefense = 0;
		// Bonuses are zeroed just above, so the unit starts at full base health with healthRate 1.
		this.health = maxHealth;
		this.healthRate = 1.0f;

		this.basicConfig = dict;
	}

	public virtual float changeLives(float lives)
	{
		// A unit already at zero health is never healed back; it reports a change of 0.
		if (health <= 0) {
			return 0f;
		}

		float originHealth = health;
		// Example: health 30, maxHealth 50, lives -40 gives max(-10, 0) = 0, so health becomes 0
		// and the method returns -30; lives +40 instead clamps to 50 and returns +20.
		health = Mathf.Min (maxHealth, Mathf.Max (originHealth + lives, 0f));
		return health - originHealth;
	}

	public void updateHealthByRate(float rate)
	{
		var originHealth = DictionaryConvert.floatValue (basicConfig, "health");
		// Scaled base health is floored at 1, e.g. configured 200 with rate 0.002 gives 0.4,
		// raised to 1; a negative configured health still means float.MaxValue.
		this.originHealth = originHealth < 0 ? float.MaxValue : Mathf.Max (originHealth * rate, 1f);
		this.health = maxHealth;
		healthRate = rate;
	}

	public void updateHealthByHealth(float health)
	{
		var originHealth = DictionaryConvert.floatValue (basicConfig, "health");
		// The given value replaces base health outright, floored at 1, and the rate resets to 1.
		this.originHealth = originHealth < 0 ? float.MaxValue : Mathf.Max (health, 1f);
		this.health = maxHealth;
		healthRate = 1f;
	}

	public virtual void cleanup()
	{

	}
}
}
