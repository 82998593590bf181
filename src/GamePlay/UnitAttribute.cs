/*
 * Works out how much damage and healing to apply. UnitLivesObject reads a health, defense or
 * attack value from unit data. HurtObj caps damage at the target's current lives. BattleHurtObj
 * computes damage lazily from numberConfig steps, an optional boss multiplier and a defense
 * reduction based on grade, and caches the result until changeDirty is set again. CureObj caps
 * healing at the target's missing lives and, once numberConfig is set, recomputes the amount from
 * the same kind of steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay{
	public static class UnitLivesObject{
		public static string SkillNumberConstant = "constant";
		public static string SkillNumberAttackAttribute = "attackAttribute";
		public static string SkillNumberIgnoreAttribute = "ignoreAttribute";
		public static string SkillNumberScaleOnAttribute = "scaleOnAttribute";

		public static float getValue(Unit unit, string attribute, string valueType)
		{
			// The cast throws InvalidCastException if the unit is not a BattleUnit.
			BattleUnit battleUnit = (BattleUnit)unit;
			return getDataValue(battleUnit.unitData, attribute, valueType);
		}

		/// <summary>
		/// An unknown attribute or valueType gives 0. For health, "lost" is max minus current, so
		/// 30 of 100 gives 70; defense and attack report the same value for "current" and "max",
		/// and 0 for "lost".
		/// </summary>
		public static float getDataValue(BattleUnitData unitData, string attribute, string valueType)
		{
			float value = 0f;
			if(attribute.equals("health"))
			{
				if(valueType.equals("current"))
				{
					value = unitData.health;
				}
				else if(valueType.equals("max"))
				{
					value = unitData.maxHealth;
				}
				else if(valueType.equals("lost"))
				{
					value = unitData.maxHealth - unitData.health;
				}
			}
			else if(attribute.equals("defense"))
			{
				if(valueType.equals("current"))
				{
					value = unitData.defense;
				}
				else if(valueType.equals("max"))
				{
					value = unitData.defense;
				}
				else if(valueType.equals("lost"))
				{
					value = 0;
				}
			}
			else if(attribute.equals("attack"))
			{
				if(valueType.equals("current"))
				{
					value = unitData.attack;
				}
				else if(valueType.equals("max"))
				{
					value = unitData.attack;
				}
				else if(valueType.equals("lost"))
				{
					value = 0;
				}
			}
			return value;
		}
	}

	public class HurtObj{
		protected float _actualChange;
		protected float _change;
		public bool hasAnimate;
		public bool hasSoundEffect;
		public bool hasBloodDisplay;
		public UnitHurtSource source;
		public Unit targetUnit;
		public UnitHurtType type;
		public Contact contact;
		public bool ignoreCheck;

		public HurtObj()
		{
			this.hasAnimate = true;
			this.hasSoundEffect = true;
			this.hasBloodDisplay = true;
			this.source = UnitHurtSource.Hero;
			this.ignoreCheck = false;
		}

		public HurtObj(Unit unit, float change):this()
		{
			this.targetUnit = unit;
			// targetUnit must be set before change, because the change setter reads
			// targetUnit.currentLives.
			this.change = change;
		}

		public float change{
			get { return _change; }
			set { 
				_change = value;
				// For example, a change of 50 on a target with 20 lives left gives an actual
				// change of 20.
				_actualChange = Mathf.Min(_change, targetUnit.currentLives);
			}
		}

		public virtual float actualChange
		{
			get { return _actualChange; }
		}
	}

	public class BattleHurtObj:HurtObj
	{
		public BattleUnitData attacker;
		public BattleUnitData defender;
		public Unit triggerUnit;

		/// <summary>
		/// While true, the actualChange getter recomputes the damage; it is cleared after each
		/// computation, so later reads return the cached value.
		/// </summary>
		public bool changeDirty;
		public Dictionary<string, object> numberConfig;
		public bool onePunch;

		public BattleHurtObj():base()
		{
			this.changeDirty = true;
		}

		public BattleHurtObj(Unit triggerUnit, Unit targetUnit, float change):this()
		{
			this.triggerUnit = triggerUnit;
			//Hero 如果在攻击Monster，目标设置为Monster,远程只能通过目标攻击
			if(targetUnit.group == UnitGroup.Hero)
			{
				Hero hero = (Hero)targetUnit;
				if(hero.combineMonster != null)
				{
					this.targetUnit = hero.combineMonster;
				}
			}
			// Falls back to the passed target when it is not a Hero or has no combineMonster.
			if(this.targetUnit == null)
			{
				this.targetUnit = targetUnit;
			}
			BattleUnit triggerBattleUnit = triggerUnit as BattleUnit;
			// The formula below reads attacker and defender from these copy() results, not from
			// the units themselves.
			attacker = triggerBattleUnit.unitData.copy() as BattleUnitData;
			BattleUnit targetBattleUnit = null;
			// For a Bullet target, the defender data comes from the bullet's source unit. This
			// branch tests the passed target, not this.targetUnit.
			if(targetUnit.group == UnitGroup.Bullet)
			{
				Bullet bullet = targetUnit as Bullet;
				targetBattleUnit = bullet.sourceUnit as BattleUnit;
			}
			else
			{
				targetBattleUnit = targetUnit as BattleUnit;
			}
			defender = targetBattleUnit.unitData.copy() as BattleUnitData;
			// Set last because the base setter caps the value using this.targetUnit, which is only
			// decided above.
			this.change = change;
		}

		public override float actualChange
		{
			get { 
				BattleUnit battleUnit = (BattleUnit)triggerUnit;
				// When damage is disabled, the result is 0 and is cached until changeDirty is set
				// again.
				if(battleUnit.disableDamage)
				{
					_actualChange = 0;
					changeDirty = false;
					return _actualChange;
				}

				if(!changeDirty)
				{
					return _actualChange;
				}
				float bh = this.change;
				if(numberConfig != null)
				{
					Dictionary<string, object> cfg = numberConfig;
					List<object> calculation = DictionaryConvert.listValue (cfg, "calculation");
					float baseValue = DictionaryConvert.floatValue (cfg, "baseValue", 0f);
					float ratioValue = DictionaryConvert.floatValue (cfg, "ratioValue", 0f);
					if(calculation != null)
					{
						// Sorts the config list in place by the rank in DataUtils.UnitLivesSorts,
						// so the steps run in a fixed order whatever the config order. Each value
						// step overwrites bh, so the last one wins.
						calculation.Sort(delegate(object x, object y) {
							return DataUtils.UnitLivesSorts[(string)x].CompareTo(DataUtils.UnitLivesSorts[(string)y]);
						});
						foreach(string item in calculation)
						{
							if(item.equals(UnitLivesObject.SkillNumberConstant))
							{
								bh = baseValue;
							}
							else if(item.equals(UnitLivesObject.SkillNumberAttackAttribute))
							{
								// For example, a baseValue of 10, a ratioValue of 0.5 and an
								// attack of 40 give 10 + 40 * 0.5 = 30.
								bh = baseValue + attacker.attack * ratioValue;
							}
							else if(item.equals(UnitLivesObject.SkillNumberIgnoreAttribute))
							{
								// The config entry under this key names the attribute to ignore,
								// and only "defense" is handled. It zeroes the defender copy's
								// defense parts before defense is read further down.
								string attribute = cfg[UnitLivesObject.SkillNumberIgnoreAttribute] as string;
								if(attribute.equals("defense"))
								{
									defender.originDefense = 0;
									defender.additionDefense = 0;
								}
							}
							else if(item.equals(UnitLivesObject.SkillNumberScaleOnAttribute))
							{
								string source = cfg.stringValue("source");
								string attribute = cfg[UnitLivesObject.SkillNumberScaleOnAttribute] as string;
								string valueType = cfg.stringValue("valueType");
								float scaleValue = 0;
								// For "hero", a Monster trigger reads its hero's live data, a Hero
								// trigger reads the attacker copy, and any other trigger reads the
								// defender copy.
								if(source.equals("hero"))
								{
									if(triggerUnit.group == UnitGroup.Monster)
									{
										scaleValue = UnitLivesObject.getValue(((Monster)triggerUnit).hero, attribute, valueType);
									}
									else if(triggerUnit.group == UnitGroup.Hero)
									{
										scaleValue = UnitLivesObject.getDataValue(attacker, attribute, valueType);
									}
									else
									{
										scaleValue = UnitLivesObject.getDataValue(defender, attribute, valueType);
									}
								}
								else if(source.equals("monster"))
								{
									if(triggerUnit.group == UnitGroup.Monster)
									{
										scaleValue = UnitLivesObject.getDataValue(attacker, attribute, valueType);
									}
									else if(triggerUnit.group == UnitGroup.Hero)
									{
										scaleValue = UnitLivesObject.getValue(((Hero)triggerUnit).combineMonster, attribute, valueType);
									}
									else
									{
										scaleValue = UnitLivesObject.getDataValue(defender, attribute, valueType);
									}
								}
								else if(source.equals("boss"))
								{
									if(triggerUnit.group == UnitGroup.Monster || triggerUnit.group == UnitGroup.Hero)
									{
										scaleValue = UnitLivesObject.getDataValue(defender, attribute, valueType);
									}
									else
									{
										scaleValue = UnitLivesObject.getDataValue(attacker, attribute, valueType);
									}
								}
								// An unknown source leaves scaleValue at 0, so bh becomes just
								// baseValue.
								bh = baseValue + scaleValue * ratioValue;
							}
						}
					}

					if(targetUnit.group == UnitGroup.Boss)
					{
						Dictionary<string, object> valueMultipleConfig = cfg.dictionaryValue("valueMultiple");
						Boss boss = (Boss)targetUnit;
						object value;
						// The multiplier is looked up by the boss's basicTypeString; with no
						// matching entry, bh is left unchanged.
						if(valueMultipleConfig != null && valueMultipleConfig.TryGetValue(boss.data.basicTypeString, out value))
						{
							bh *= ObjectConvert.toFloat(value, 0f); 
						}
					}
				}


				float dp = 0;
				float dfense = defender.defense;
				// Clamps the attacker's grade into table indexes 0 to 5: grade 1 gives 0, grade 4
				// gives 3 and grade 9 gives 5.
				int gradeAdd = Mathf.Min(Mathf.Max(0, attacker.grade - 1), 5);
				float DefenseConstant = DataUtils.UnitGradesDefense[gradeAdd];
				// For example, bh 30, defense 50 and a constant of 100 give 30 / (1 + 0.5) = 20.
				dp = bh / (1 + dfense / DefenseConstant);
				if(dp.isZero())
				{
					_actualChange = 0;
				}
				else
				{
					// Any non-zero damage is raised to at least 1, so 0.3 becomes 1. Unlike the
					// base setter, this path does not cap the result at the target's current
					// lives.
					_actualChange = Mathf.Max(dp,1);
				}
				if(onePunch)
				{
					// onePunch replaces the result with the defender copy's health.
					_actualChange = defender.health;
				}
				changeDirty = false;
				return _actualChange;
			}
		}
	}

	public class CureObj{
		private float _change;
		private float _actualChange;
		private object _numberConfig;
		public bool hasBloodDisplay;
		public Unit triggerUnit;
		public Unit targetUnit;
		public bool changeDirty;

		public CureObj()
		{
			this.hasBloodDisplay = true;
		}

		public CureObj(Unit triggerUnit, Unit targetUnit, float change):this()
		{
			this.triggerUnit = triggerUnit;
			this.targetUnit = targetUnit;
			this.change = change;
		}

		public float change{
			get { return _change; }
			set { 
				_change = value;
				// For example, max 100, current 80 and a change of 50 give an actual heal of 20.
				_actualChange = Mathf.Min(_change, targetUnit.maxLives - targetUnit.currentLives);
			}
		}

		/// <summary>
		/// Each step writes to the change property, whose setter redoes the missing-lives cap.
		/// Unlike the damage path, the steps are not sorted, so they run in list order and the last
		/// value step wins.
		/// </summary>
		public float actualChange
		{
			get { 
				if(!changeDirty)
				{
					return _actualChange;
				}
				if(_numberConfig == null)
				{
					// Without a config, the value from the setter is returned and changeDirty
					// stays as it was.
					return _actualChange;
				}
				Dictionary<string, object> cfg = _numberConfig.toDictionary();
				List<object> calculation = DictionaryConvert.listValue (cfg, "calculation");
				float baseValue = DictionaryConvert.floatValue (cfg, "baseValue", 0f);
				float ratioValue = DictionaryConvert.floatValue (cfg, "ratioValue", 0f);
				if(calculation != null)
				{
					foreach(string item in calculation)
					{
						if(item.equals(UnitLivesObject.SkillNumberConstant))
						{
							change = baseValue;
						}
						else if(item.equals(UnitLivesObject.SkillNumberScaleOnAttribute))
						{
							string source = cfg.stringValue("source");
							string attribute = cfg[UnitLivesObject.SkillNumberScaleOnAttribute] as string;
							string valueType = cfg.stringValue("valueType");
							float scaleValue = 0;
							if(source.equals("hero"))
							{
								// For "hero", a Monster target reads its hero; any other target
								// reads itself.
								if(targetUnit.group == UnitGroup.Monster)
								{
									scaleValue = UnitLivesObject.getValue(((Monster)targetUnit).hero, attribute, valueType);
								}
								else
								{
									scaleValue = UnitLivesObject.getValue(targetUnit, attribute, valueType);
								}
							}
							else if(source.equals("monster"))
							{
								// For "monster", any target that is not a Monster is cast to Hero,
								// so other groups throw InvalidCastException here.
								if(targetUnit.group == UnitGroup.Monster)
								{
									scaleValue = UnitLivesObject.getValue(targetUnit, attribute, valueType);
								}
								else
								{
									scaleValue = UnitLivesObject.getValue(((Hero)targetUnit).combineMonster, attribute, valueType);
								}
							}
							else if(source.equals("boss"))
							{
								scaleValue = UnitLivesObject.getValue(targetUnit, attribute, valueType);
							}
							// As in the damage formula, baseValue is added here.
							change = baseValue + scaleValue * ratioValue;
						}
						else if(item.equals(UnitLivesObject.SkillNumberAttackAttribute))
						{
							// Uses the trigger's live unitData, and the step is skipped when the
							// trigger is not a BattleUnit.
							if(triggerUnit is BattleUnit)
							{
								BattleUnit battleUnit = (BattleUnit)triggerUnit;
								change = baseValue + battleUnit.unitData.attack * ratioValue;
							}
						}
					}
				}
				changeDirty = false;
				return _actualChange;
			}
		}

		public object numberConfig{
			get { return _numberConfig; }
			set { 
				_numberConfig = value; 
				// Setting null does not change changeDirty.
				if(_numberConfig != null)
				{
					changeDirty = true;
				}
			}
		}
	}
}
