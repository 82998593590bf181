/*
 * Value objects holding sections of a boss's configuration. Each section constructor reads its own
 * subdictionary ("basic", "activate" or "death") from the parameter dictionary and copies typed
 * values out through DictionaryConvert. BossExtraGroupObject instead reads directly from the
 * dictionary it is given. The copy overrides start from base.copy and assign the properties again,
 * so dictionary-valued properties end up shared by reference between original and copy.
 * BossResourceObject is a struct, so assignment copies its count and duration.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	public struct BossResourceObject {
		public int count;
		public float duration;
		
		public BossResourceObject(int count, float duration) {
			this.count = count;
			this.duration = duration;
		}
	}
	
	/// <summary>
	/// config is kept alongside the parsed values, so later reads of the raw section see the same
	/// dictionary.
	/// </summary>
	public class BossBasicObject : NSObject {
		public Dictionary<string, object> config;
		
		public BossBasicObject(Dictionary<string, object> parameters) {
			this.config = DictionaryConvert.dictionaryValue(parameters, "basic");
			this.animeType = DictionaryConvert.stringValue(config, "animeType");
			this.hurtBody = DictionaryConvert.boolValue(config, "hurtBody");
			this.limitTime = DictionaryConvert.floatValue(config, "limitTime");
			this.rageTime = DictionaryConvert.floatValue(config, "rageTime");
			this.rageStage = DictionaryConvert.intValue(config, "rageStage");
			this.rageDuration = DictionaryConvert.floatValue(config, "rageDuration");
		}

		public string animeType { get; private set; }
		public bool hurtBody { get; private set; }
		public float limitTime { get; private set; }
		public float rageTime { get; private set; }
		public int rageStage { get; private set; }
		public float rageDuration { get; private set; }
		
		/// <summary>
		/// Assigns only config and animeType; the other properties are whatever base.copy leaves on
		/// the instance.
		/// </summary>
		public override object copy() {
			var instance = base.copy() as BossBasicObject;
			instance.config = config;
			instance.animeType = animeType;
			return instance;
		}
	}
	
	public class BossActivateObject : NSObject {
		public BossActivateObject(Dictionary<string, object> parameters) {
			this.config = DictionaryConvert.dictionaryValue(parameters, "activate");
			this.delay = DictionaryConvert.floatValue(config, "delay");
			// Here location stays a dictionary, whereas BossOtherActivateObject reads the same key
			// as a string.
			this.location = DictionaryConvert.dictionaryValue(config, "location");
			this.fixDirection = DictionaryConvert.stringValue(config, "fixDirection");
			this.animeType = DictionaryConvert.stringValue(config, "animeType");
			this.locus = DictionaryConvert.stringValue(config, "locus");
			this.flipType = DictionaryConvert.stringValue(config, "flipType");
		}

		public Dictionary<string, object> config { get; private set; }
		public float delay { get; private set; }
		public Dictionary<string, object> location { get; private set; }
		public string fixDirection { get; private set; }
		public string animeType { get; private set; }
		public string locus { get; private set; }
		public string flipType { get; private set; }
		
		public override object copy() {
			var instance = base.copy() as BossActivateObject;
			instance.config = config;
			instance.delay = delay;
			instance.location = location;
			instance.fixDirection = fixDirection;
			instance.animeType = animeType;
			instance.locus = locus;
			instance.flipType = flipType;
			return instance;
		}
	}
	
	public class BossDeathObject : NSObject {
		public BossDeathObject(Dictionary<string, object> parameters) {
			this.config = DictionaryConvert.dictionaryValue(parameters, "death");
			this.burstConfig = DictionaryConvert.dictionaryValue(config, "burst");
			this.trapConfig = DictionaryConvert.dictionaryValue(config, "trap");
			this.splitConfig = DictionaryConvert.dictionaryValue(config, "split");
			// Each flag is true exactly when its subdictionary was found, so callers can test the
			// flag instead of the config for null.
			this.burstExist = (burstConfig != null);
			this.trapExist = (trapConfig != null);
			this.splitExist = (splitConfig != null);
		}

		public Dictionary<string, object> config { get; private set; }
		public Dictionary<string, object> burstConfig { get; private set; }
		public Dictionary<string, object> trapConfig { get; private set; }
		public Dictionary<string, object> splitConfig { get; private set; }
		public bool burstExist { get; private set; }
		public bool trapExist { get; private set; }
		public bool splitExist { get; private set; }

		public override object copy() {
			var instance = base.copy() as BossDeathObject;
			instance.config = config;
			instance.burstConfig = burstConfig;
			instance.trapConfig = trapConfig;
			instance.splitConfig = splitConfig;
			instance.burstExist = burstExist;
			instance.trapExist = trapExist;
			instance.splitExist = splitExist;
			return instance;
		}
	}

	/// <summary>
	/// x and y are used as fractions of the battle space box when BossCreateObject offsets a spawn
	/// location.
	/// </summary>
	public class BossExtraGroupObject : NSObject {
		public BossExtraGroupObject(Dictionary<string, object> parameters) {
			this.delay = DictionaryConvert.floatValue(parameters, "delay");
			this.x = DictionaryConvert.floatValue(parameters, "x");
			this.y = DictionaryConvert.floatValue(parameters, "y");
		}

		public float delay { get; private set; }
		public float x { get; private set; }
		public float y { get; private set; }
		
		public override object copy() {
			var instance = base.copy() as BossExtraGroupObject;
			instance.delay = delay;
			instance.x = x;
			instance.y = y;
			return instance;
		}
	}

	/// <summary>
	/// Reads the same "activate" section as BossActivateObject but with other fields; convert
	/// defaults to true and className to "AnimationActivate" when absent.
	/// </summary>
	public class BossOtherActivateObject : NSObject {
		public BossOtherActivateObject(Dictionary<string, object> parameters) {
			this.config = DictionaryConvert.dictionaryValue(parameters, "activate");
			this.delay = DictionaryConvert.floatValue(config, "delay");
			this.location = DictionaryConvert.stringValue(config, "location");
			this.reduceMusicGain = DictionaryConvert.boolValue(config, "reduceMusicGain");
			this.controlUI = DictionaryConvert.boolValue(config, "controlUI");
			this.convert = DictionaryConvert.boolValue(config, "convert", true);
			this.className = DictionaryConvert.stringValue(config, "class", "AnimationActivate");
		}
		
		public Dictionary<string, object> config { get; private set; }
		public float delay { get; private set; }
		public string location { get; private set; }
		public bool reduceMusicGain { get; private set; }
		public bool controlUI { get; private set; }
		public bool convert { get; private set; }
		public string className { get; private set; }
		
		public override object copy() {
			var instance = base.copy() as BossOtherActivateObject;
			instance.config = config;
			instance.delay = delay;
			instance.location = location;
			instance.reduceMusicGain = reduceMusicGain;
			instance.controlUI = controlUI;
			instance.convert = convert;
			instance.className = className;
			return instance;
		}
	}

	/// <summary>
	/// Plain fields with no config parsing; callers fill them after construction.
	/// </summary>
	public class BossStageScoreObject : NSObject {
		public float baseValue;
		public float kill;
		public float rate;
		public bool relyHealth;

		public BossStageScoreObject() : base() {}
		
		public override object copy() {
			var instance = base.copy() as BossStageScoreObject;
			instance.baseValue = baseValue;
			instance.kill = kill;
			instance.rate = rate;
			instance.relyHealth = relyHealth;
			return instance;
		}
	}
}
