/*
 * Holds configuration read from dictionaries for unit animations, animation effects, skills,
 * display skills and splices. UnitAnimeObject reads its keys through DictionaryConvert and then
 * sets one Exist flag per optional part, so callers can test the flag instead of checking for
 * null. UnitSkillNameObject sets its exist flag from either setter.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay{
	public class UnitAnimeObject{
		public string animateName;
		public bool loop;
		public bool setupPose;
		public bool spliceAnimate;
		public string configKey;
		public float timeScale;
		public List<object> skills;
		public string[] next;
		public List<string> preventBy;
		public UnitAnimeEffectObject effect;
		public bool animateNameExist;
		public bool skillsExist;
		public bool nextExist;
		public bool preventByExist;
		public bool effectExist;

		public UnitAnimeObject(Dictionary<string, object> parameters)
		{
			// animateName is a required key: the plain indexer throws if it is missing. Replacing
			// "%@" with "{0}" makes the name usable as a string.Format template.
			this.animateName = ObjectConvert.toString(parameters["animateName"]).Replace("%@", "{0}");
			this.loop = DictionaryConvert.boolValue(parameters, "loop");
			this.setupPose = DictionaryConvert.boolValue(parameters, "setupPose");
			this.spliceAnimate = DictionaryConvert.boolValue(parameters, "spliceAnimate");
			this.configKey = DictionaryConvert.stringValue(parameters, "configKey");
			// timeScale falls back to 1 when the key is missing.
			this.timeScale = DictionaryConvert.floatValue(parameters, "timeScale", 1);
			// The skills list is read from the key "skill", not "skills".
			this.skills = DictionaryConvert.listValue(parameters, "skill");
			List<string> next = getStrings(parameters, "next");
			// next stays null, not an empty array, when getStrings finds no usable entries, so
			// nextExist is false in that case.
			this.next = next == null ? null : next.ToArray();
			this.preventBy = getStrings(parameters, "preventBy");
			this.effect = null;
			Dictionary<string, object> effectObj = DictionaryConvert.dictionaryValue(parameters, "effect");
			if(effectObj != null)
			{
				this.effect = new UnitAnimeEffectObject(effectObj);
			}
			// The literal "none" counts as having no animation.
			this.animateNameExist = animateName != null && animateName != "none";
			this.skillsExist = skills != null;
			this.nextExist = next != null;
			this.preventByExist = preventBy != null;
			this.effectExist = effect != null;
		}

		/// <summary>
		/// Returns null rather than an empty list when the key is missing, the list is empty, or
		/// every entry is null or matches Lowercase.None. Each element is cast to string in the
		/// foreach, so a non-string entry throws InvalidCastException.
		/// </summary>
		List<string> getStrings(Dictionary<string, object> parameters, string key)
		{
			List<object> objects = DictionaryConvert.listValue(parameters, key);
			if(objects != null && objects.Count > 0)
			{
				List<string> trueObjects = new List<string> ();
				foreach(string name in objects)
				{
					if(name == null || name.equals(Lowercase.None))
					{
						continue;
					}
					trueObjects.Add(name);
				}
				if(trueObjects.Count > 0)
				{
					return trueObjects;
				}
			}
			return null;
		}
	}

	public class UnitAnimeEffectObject{
		public string key;
		public string animation;
		public int z;

		public UnitAnimeEffectObject(Dictionary<string, object> parameters)
		{
			this.key = DictionaryConvert.stringValue(parameters, "key");
			this.animation = DictionaryConvert.stringValue(parameters, "animation");
			// The field z is read from the key "zOrder".
			this.z = DictionaryConvert.intValue(parameters, "zOrder");
		}
	}

	public class UnitSkillConfigObject{
		public string skill;
		public List<object> parameters;
		public List<MutableSkillData> data;
		public float triggerPossibility;

		public UnitSkillConfigObject()
		{
		}

		public UnitSkillConfigObject(string skill, List<object> parameters, float triggerPossibility = 0)
		{
			this.skill = skill;
			this.parameters = parameters;
			// triggerPossibility is 0 unless a value is passed in.
			this.triggerPossibility = triggerPossibility;
		}
	}

	public struct UnitOnAttackObject{
		public Unit sourceUnit;
		public int skillId;

		public UnitOnAttackObject(Unit sourceUnit, int skillId)
		{
			this.sourceUnit = sourceUnit;
			this.skillId = skillId;
		}
	}

	public class UnitSkillNameObject{
		private string _actualSkillName;
		private string _skillName;

		public bool exist;

		public UnitSkillNameObject()
		{
		}

		/// <summary>
		/// Assigning either name sets exist, even when the value assigned is null.
		/// </summary>
		public string actualSkillName{
			get { return _actualSkillName; }
			set { _actualSkillName = value; exist = true; }
		}

		public string skillName{
			get { return _skillName; }
			set { _skillName = value; exist = true; }
		}
	}

	public class SkillEffectAnimeObject{
		public string spine;
		public string key;
		public bool loop;
		public string position;
		public float scale;

		public SkillEffectAnimeObject(Dictionary<string, object> parameters)
		{
			this.spine = DictionaryConvert.stringValue(parameters, "spine");
			this.key = DictionaryConvert.stringValue(parameters, "key");
			this.loop = DictionaryConvert.boolValue(parameters, "loop");
			this.position = DictionaryConvert.stringValue(parameters, "position");
			this.scale = DictionaryConvert.floatValue(parameters, "scale", 1f);
		}
	}

	public class UnitOtherDisplaySkillObject{
		public string className;
		public Dictionary<string, object> parameters;
		public string tag = CommonDefine.Display;

		public UnitOtherDisplaySkillObject()
		{
		}

		public UnitOtherDisplaySkillObject(Dictionary<string, object> parameters)
		{
			this.className = DictionaryConvert.stringValue(parameters, "class");
			this.tag = CommonDefine.Display;
			// Only the class name HurtAnimationDisplay switches the tag; every other class keeps
			// CommonDefine.Display.
			if(className.equals("HurtAnimationDisplay"))
			{
				this.tag = CommonDefine.HurtAnimeDisplay;
			}
			this.parameters = DictionaryConvert.dictionaryValue(parameters, "params");
		}
	}

	public class UnitSpliceObject
	{
		public string key;
		public string defaultValue;

		public UnitSpliceObject(Dictionary<string, object> parameters)
		{
			// A missing key gives null, while a missing default gives an empty string.
			this.key = DictionaryConvert.stringValue(parameters, "key", null);
			this.defaultValue = DictionaryConvert.stringValue(parameters, "default", string.Empty);
		}
	}
}
