/*
 * Loads and serves the configuration tables for one monster type, chosen by robotIndex. Assigning
 * a new robotIndex fetches animation, config, splice, collision-box and display-skill tables from
 * the DataUtils singleton, then derives the collision size, skeleton scale, activation settings
 * and timer offset from the config table. The getter methods only read the tables that the setter
 * filled, so robotIndex must be set to a new value before any of them is called.
 * MonsterOtherActivateObject parses the "activate" entry of the config table for the setter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterConfigData: NSObject, IUnitConfigData
	{
        /// <summary>
        /// Animations are grouped in two levels, a group name then an animation name, and
        /// getAnimeConfig looks them up in that order.
        /// </summary>
        protected Dictionary<string, Dictionary<string, UnitAnimeObject>> _animeConfig;
        protected Dictionary<string, object> _otherConfig;
        private Dictionary<string, UnitSpliceObject> _otherSpliceKeys;
        private Dictionary<string, BulletCollisionBoxObject> _otherBulletCollisionBoxes;
        private Dictionary<string, UnitOtherDisplaySkillObject[]> _otherDisplaySkillObjects;
		public string spineKey;
        /// <summary>
        /// Starts at 0 and is written only by the robotIndex setter, which also loads the tables.
        /// </summary>
        private int _robotIndex;
		public Vector2 collisionSize;
		public float skeletonScale;
        public MonsterOtherActivateObject activateObj;
        public Vector3 timerOffset;

        public MonsterConfigData()
        {}

        /// <summary>
        /// Goes through the property rather than the field, so the tables load here unless
        /// robotIndex is 0.
        /// </summary>
        public MonsterConfigData(int robotIndex): this()
        {
            this.robotIndex = robotIndex;
        }

        ~MonsterConfigData()
        {
            _otherSpliceKeys = null;
            _otherBulletCollisionBoxes = null;
            _otherDisplaySkillObjects = null;
        }

        public override object copy()
        {
            MonsterConfigData _copy = base.copy() as MonsterConfigData;
            // Assigned through the property, so the setter reloads the copy's tables whenever the
            // copy's index differs from this value.
            _copy.robotIndex = robotIndex;
            return _copy;
        }

        /// <summary>
        /// Setting a different index reloads every per-monster table keyed by it. Setting the same
        /// value does nothing, so on an instance created with index 0, setting 0 loads nothing.
        /// </summary>
        public int robotIndex {
            get {
                return _robotIndex;
            }
            set {
                if (_robotIndex == value)
                {
                    return;
                }
                else
                {
                    _robotIndex = value;
                    // Each table key is a prefix plus the index; for example, index 12 gives
                    // "MonsterAnime12" and "MonsterConfig12".
                    string key = "MonsterAnime" + _robotIndex;
                    _animeConfig = SingletonData<DataUtils>.Instance.getUnitAnimes(key) as Dictionary<string, Dictionary<string, UnitAnimeObject>>;
                    string otherKey = "MonsterConfig" + _robotIndex;
                    // _otherConfig must be assigned before the getOtherConfig and
                    // getFloatFromOtherConfig calls below, because both read it.
                    _otherConfig = SingletonData<DataUtils>.Instance.getDictionaryData(otherKey);
                    _otherSpliceKeys = SingletonData<DataUtils>.Instance.getAnimeSpliceKeys(otherKey);
                    _otherBulletCollisionBoxes = SingletonData<DataUtils>.Instance.getBulletCollisionBox(otherKey);
                    _otherDisplaySkillObjects = SingletonData<DataUtils>.Instance.getOtherDisplaySkillObjects(otherKey);
                    spineKey = SingletonData<DataUtils>.Instance.getSpineKey(otherKey);
                    // Assumes the config table has a collisionSize dictionary, since its "1" entry
                    // is read directly.
                    Dictionary<string, object> collisionSizeValue = getOtherConfig("collisionSize").toDictionary();
                    // The collision size is read from the "1" entry of collisionSize.
                    string collisionSizeStr = collisionSizeValue["1"].toString();
                    collisionSize = StringConvert.sizeValue(collisionSizeStr).toMP();
                    float skeletonLength = getFloatFromOtherConfig("length").toMP();
                    // Scales the skeleton so that its length matches the larger side of the
                    // collision box. For example, a 2x4 box with length 8 gives a scale of 0.5.
                    skeletonScale = Mathf.Max(collisionSize.x, collisionSize.y) / skeletonLength;
                    // Takes the whole config table; the constructor picks out its "activate"
                    // entry.
                    activateObj = new MonsterOtherActivateObject(_otherConfig);
                    string timerOffsetStr = getOtherConfig("timerOffset").toString();
                    // Without a timerOffset entry, the offset is zero.
                    timerOffset = timerOffsetStr != null ? StringConvert.pointValue(timerOffsetStr) : Vector3.zero;
                }
            }
        }

        public object getOtherConfig(string key, object defaultValue = null)
        {
            // The raw stored value, which the caller converts with toDictionary, toString and
            // similar helpers.
            return _otherConfig.objectValue(key);
        }

        public int getIntFromOtherConfig(string key, int defaultValue = 0)
        {
            // The typed getters hand defaultValue on to the dictionary helper along with the key.
            return _otherConfig.intValue(key, defaultValue);
        }

        public float getFloatFromOtherConfig(string key, float defaultValue = 0f)
        {
            return _otherConfig.floatValue(key, defaultValue);
        }

        public bool getBoolFromOtherConfig(string key, bool defaultValue = false)
        {
            return _otherConfig.boolValue(key, defaultValue);
        }

        public string getStringFromOtherConfig(string key, string defaultValue = null)
        {
            return _otherConfig.stringValue(key, defaultValue);
        }

        /// <summary>
        /// Monster animations are nested in two levels: group key1, then name key2.
        /// </summary>
        public UnitAnimeObject getAnimeConfig(string key1, string key2 = null)
        {
            Dictionary<string, UnitAnimeObject> animeObjects;
            // An unknown group gives null before key2 is looked at.
            if (!_animeConfig.TryGetValue(key1, out animeObjects))
            {
                return null;
            }
            UnitAnimeObject animeObject;
            // A null key2 returns null even when the group exists, so callers must pass both keys.
            if (key2 == null || !animeObjects.TryGetValue(key2, out animeObject))
            {
                return null;
            }
            return animeObject;
        }

        public string getSpliceKey(string name)
        {
            // An unknown name gives null, not an empty key.
            UnitSpliceObject spliceObject = _otherSpliceKeys.objectValue(name);
            if (spliceObject == null)
            {
                return null;
            }
            else
            {
                return spliceObject.key;
            }
        }

        public UnitSpliceObject getSpliceObject(string name)
        {
            return _otherSpliceKeys.objectValue(name);
        }

        /// <summary>
        /// With no argument, the box named "normal" is returned.
        /// </summary>
        public BulletCollisionBoxObject getBulletCollisionBox(string name = "normal")
        {
            return _otherBulletCollisionBoxes.objectValue(name);
        }

        public UnitOtherDisplaySkillObject[] getDisplaySkills(string key)
        {
            return _otherDisplaySkillObjects.objectValue(key);
        }
	}

    public class MonsterOtherActivateObject: NSObject
    {
        /// <summary>
        /// Holds the "activate" dictionary itself, not the full config table.
        /// </summary>
        public Dictionary<string, object> config;

        public float delay;

        public string location;

        public bool reduceMusicGain;

        public bool controlUI;

        public bool convert;

        public string className;

        public MonsterOtherActivateObject()
        {}

        /// <summary>
        /// Defaults: no delay, convert enabled, class "MonsterActivate".
        /// </summary>
        public MonsterOtherActivateObject(Dictionary<string, object> parameters)
        {
            // Every field below is read from this entry, so the config table needs an "activate"
            // dictionary.
            config = parameters.dictionaryValue("activate");
            delay = config.floatValue("delay", 0f);
            location = config.stringValue("location");
            reduceMusicGain = config.boolValue("reduceMusicGain");
            controlUI = config.boolValue("controlUI");
            // A missing "convert" key counts as true, while a missing reduceMusicGain or controlUI
            // counts as false.
            convert = config.boolValue("convert", true);
            className = config.stringValue("class", "MonsterActivate");
        }

        public override object copy()
        {
            MonsterOtherActivateObject _o = base.copy() as MonsterOtherActivateObject;
            // The copy shares this config dictionary reference, while the scalar fields get their
            // own values.
            _o.config = config;
            _o.delay = delay;
            _o.location = location;
            _o.reduceMusicGain = reduceMusicGain;
            _o.controlUI = controlUI;
            _o.convert = convert;
            _o.className = className;
            return _o;
        }
    }
}
