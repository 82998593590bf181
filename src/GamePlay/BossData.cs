/*
 * Builds one boss's static description from a robot index by pulling several per-robot tables out
 * of the DataUtils singleton, keyed "BossAnime" or "BossConfig" followed by the index. setIndex
 * reads those tables once, derives collision size, skeleton scale, basic type, activation object,
 * timer offset and category flags, and stores them in public fields. The getter methods then
 * answer later lookups from the stored tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace GamePlay {
	public class BossData : NSObject, IUnitConfigData {
		public string livesDisplaySkill;
		public string spineKey;
		public bool isResource;
		public bool isWeapon;
		public bool isDistant;
		public bool isMissile;
		public bool isEnemy;
		public Vector2 collisionSize;
		public float skeletonScale;
		public string basicTypeString;
		public BossOtherActivateObject activateObj;
		public Vector3 timerOffset;

		private Dictionary<string, Dictionary<string, UnitAnimeObject>> _animeConfig;

		private Dictionary<string, object> _otherConfig;
		private Dictionary<string, UnitSpliceObject> _otherSpliceKeys;
		private Dictionary<string, BulletCollisionBoxObject> _otherBulletCollisionBoxes;
		private Dictionary<string, UnitOtherDisplaySkillObject []> _otherDisplaySkillObjects;
		
		/// <summary>
		/// Leaves every table null; only the int overload runs setIndex, and getAnimeConfig throws
		/// until _animeConfig is set.
		/// </summary>
		public BossData() : base() {}

		public BossData(int robotIndex) : this() {
			this.setIndex(robotIndex);
		}

		/// <summary>
		/// Set only inside setIndex, so it stays 0 for an object made with the parameterless
		/// constructor.
		/// </summary>
		public int robotIndex { get; private set; }
		public BossType basicType { get; private set; }

		private void setIndex(int index) {
			this.robotIndex = index;
			var indexString = ObjectConvert.toString(robotIndex);

			var animeKey = "BossAnime" + indexString;
			// The "as" cast yields null if DataUtils returns another shape, and getAnimeConfig
			// would then throw on its first lookup.
			_animeConfig = SingletonData<DataUtils>.Instance.getUnitAnimes(animeKey) as Dictionary<string, Dictionary<string, UnitAnimeObject>>;

			var otherKey = "BossConfig" + indexString;
			_otherConfig = SingletonData<DataUtils>.Instance.getDictionaryData(otherKey);
			_otherSpliceKeys = SingletonData<DataUtils>.Instance.getAnimeSpliceKeys(otherKey);
			_otherBulletCollisionBoxes = SingletonData<DataUtils>.Instance.getBulletCollisionBox(otherKey);
			_otherDisplaySkillObjects = SingletonData<DataUtils>.Instance.getOtherDisplaySkillObjects(otherKey);

			livesDisplaySkill = SingletonData<DataUtils>.Instance.getBossLivesDisplaySkill(otherKey);
			spineKey = SingletonData<DataUtils>.Instance.getSpineKey(otherKey);
			
			// collisionSize must contain key "1", or the indexer throws.
			var size = ObjectConvert.toDictionary(this.getOtherConfig("collisionSize"));
			var sizeString = ObjectConvert.toString(size["1"]);
			this.collisionSize = Vector2Convert.toMP(StringConvert.sizeValue(sizeString));

			// If length is 0 or missing, the division gives infinity (or NaN for a zero size)
			// instead of throwing.
			var length = FloatConvert.toMP(this.getFloatFromOtherConfig("length", 0));
			// The larger side of the collision box is divided by length; a converted size of 200
			// by 100 with a converted length of 50 gives a scale of 4.
			this.skeletonScale = Mathf.Max(collisionSize.x, collisionSize.y) / length;

			var basicConfig = ObjectConvert.toDictionary(this.getOtherConfig("basic"));
			// A missing or unknown type falls back to BossType.Boss.
			this.basicTypeString = DictionaryConvert.stringValue(basicConfig, "type", BossDefine.TypeBoss);
			if(basicTypeString == BossDefine.TypeMinion) {
				basicType = BossType.Minion;
			} else if(basicTypeString == BossDefine.TypeEliteMinion) {
				basicType = BossType.EliteMinion;
			} else if(basicTypeString == BossDefine.TypeMiniBoss) {
				basicType = BossType.MiniBoss;
			} else if(basicTypeString == BossDefine.TypeBoxBoss) {
				basicType = BossType.BoxBoss;
			} else {
				basicType = BossType.Boss;
			}

			activateObj = new BossOtherActivateObject(_otherConfig);

			var offset = ObjectConvert.toString(getOtherConfig("timerOffset"));
			// A null offset string gives Vector3.zero; otherwise pointValue parses it.
			timerOffset = (offset != null) ? StringConvert.pointValue(offset) : Vector3.zero;

			// Each flag is a separate membership test against its own DataUtils index collection,
			// so one robot index can set several flags at once.
			isResource = DataUtils.bossResourceIndexes.Contains(robotIndex);
			isWeapon = DataUtils.bossWeaponIndexes.Contains(robotIndex);
			isDistant = DataUtils.bossDistantIndexes.Contains(robotIndex);
			isMissile = DataUtils.bossMissileIndexes.Contains(robotIndex);
			// Missile is not excluded here, so a missile unit can still count as an enemy.
			isEnemy = !isWeapon && !isResource && !isDistant;
		}

		~BossData() {
			_otherSpliceKeys = null;
			_otherBulletCollisionBoxes = null;
			_otherDisplaySkillObjects = null;
		}

		/// <summary>
		/// All five getters read the same _otherConfig table through DictionaryConvert and differ
		/// only in the converted type and default value.
		/// </summary>
		public object getOtherConfig(string key, object defaultValue = null) {
			return DictionaryConvert.objectValue(_otherConfig, key, defaultValue);
		}
		
		public int getIntFromOtherConfig(string key, int defaultValue = 0) {
			return DictionaryConvert.intValue(_otherConfig, key, defaultValue);
		}
		
		public float getFloatFromOtherConfig(string key, float defaultValue = 0) {
			return DictionaryConvert.floatValue(_otherConfig, key, defaultValue);
		}
		
		public bool getBoolFromOtherConfig(string key, bool defaultValue = false) {
			return DictionaryConvert.boolValue(_otherConfig, key, defaultValue);
		}
		
		public string getStringFromOtherConfig(string key, string defaultValue = null) {
			return DictionaryConvert.stringValue(_otherConfig, key, defaultValue);
		}
		
		/// <summary>
		/// Two-level lookup: key1 picks a group of animations and key2 an entry within it; a
		/// missing group or entry returns null.
		/// </summary>
		public UnitAnimeObject getAnimeConfig(string key1, string key2 = null) {
			Dictionary<string, UnitAnimeObject> stageAnimes;
			if(!_animeConfig.TryGetValue(key1, out stageAnimes)) {
				return null;
			}

			UnitAnimeObject returnObj;
			// A null key2 (the default) returns null, as Dictionary.TryGetValue would throw ArgumentNullException.
			if(key2 == null || !stageAnimes.TryGetValue(key2, out returnObj)) {
				return null;
			}

			return returnObj;
		}

		/// <summary>
		/// Returns only the key string of the splice entry, or null when no entry exists for the
		/// name.
		/// </summary>
		public string getSpliceKey(string name) {
			var spliceObject = DictionaryConvert.objectValue<string, UnitSpliceObject>(_otherSpliceKeys, name);
			if(spliceObject == null) return null;
			return spliceObject.key;
		}
		
		public UnitSpliceObject getSpliceObject(string name) {
			return DictionaryConvert.objectValue(_otherSpliceKeys, name);
		}

		/// <summary>
		/// With no argument the "normal" collision box is looked up.
		/// </summary>
		public BulletCollisionBoxObject getBulletCollisionBox(string name = "normal") {
			return DictionaryConvert.objectValue<string, BulletCollisionBoxObject>(_otherBulletCollisionBoxes, name);
		}

		public UnitOtherDisplaySkillObject [] getDisplaySkills(string key) {
			return DictionaryConvert.objectValue<string, UnitOtherDisplaySkillObject []>(_otherDisplaySkillObjects, key);
		}
	}
}
