/*
 * Keeps the player's ship state for a battle: fuel amounts, the fuel meter, the energy multiply
 * data, the gold rate and display lookups for each ship. The constructor creates fuelData and
 * multiplyData. initWithSource then stores the source, and loadData reads the fuel, gold and
 * multiply values and feeds the fuel meter with the ship's speed and the stage's fuel settings.
 * reloadWithSource, which ShipTeamData calls right after construction, refills the fuel and loads
 * the animation, config, splice, collision-box and display-skill lookups for the ship id from
 * DataUtils. changeFuel spends fuel during play, and the getters read the loaded lookups with
 * defaults.
 */
namespace GamePlay
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The player's ship: fuel meter, energy multiply data and display lookups keyed by ship id.
    /// </summary>
    public class ShipData : BattleUnitData, IUnitConfigData
    {
        /// <summary>
        /// These three lookups are filled by reloadWithSource from the "ShipConfig" key of the
        /// current ship id.
        /// </summary>
        private Dictionary<string, UnitSpliceObject> _otherSpliceKeys;
        private Dictionary<string, BulletCollisionBoxObject> _otherBulletCollisionBoxes;
        private Dictionary<string, UnitOtherDisplaySkillObject[]> _otherDisplaySkillObjects;
        public BattleData battleData;
        public Dictionary<string, object> sourceData;
        public BattleFuelData fuelData;
        /// <summary>
        /// Read from config "fuel"; loadData resets additionFuel to 0, and the sum of the two,
        /// floored at 0, is the full tank returned by fuel.
        /// </summary>
        public float originFuel;
        public float additionFuel;
        /// <summary>
        /// Fuel left: set to the full tank by loadData and reset, and changeFuel only ever lowers
        /// it.
        /// </summary>
        public float currentFuel;
        public Dictionary<string, UnitAnimeObject> animeConfig;
        public Dictionary<string, object> otherConfig;
        public ShipMultiplyData multiplyData;
        /// <summary>
        /// Read from config "gold" by loadData, defaulting to 0; only this class can set it.
        /// </summary>
        public float goldRate { get; private set; }
        /// <summary>
        /// Starts at 1 and is replaced on reload by the "spaceShipId" value, which falls back to 0
        /// when the key is missing.
        /// </summary>
        public int shipId = 1;

        public ShipData()
        {
        }

        public ShipData(BattleData battleData, Dictionary<string, object> parameters) : this()
        {
            // fuelData and multiplyData must exist before initWithSource, because loadData fills
            // both.
            this.fuelData = new BattleFuelData();
            this.multiplyData = new ShipMultiplyData();
            this.battleData = battleData;
            this.initWithSource(parameters);
        }

        /// <summary>
        /// The finalizer only drops the three lookup references.
        /// </summary>
        ~ShipData()
        {
            this._otherSpliceKeys = null;
            this._otherBulletCollisionBoxes = null;
            this._otherDisplaySkillObjects = null;
        }

        /// <summary>
        /// Never negative: origin 100 with addition -120 gives 0.
        /// </summary>
        public float fuel
        {
            get
            {
                return Mathf.Max(0f, this.originFuel + this.additionFuel);
            }
        }

        public override object copy()
        {
            // sourceData gets its own copy, while otherConfig and animeConfig are shared with the
            // original.
            ShipData data = base.copy() as ShipData;
            data.sourceData = DictionaryConvert.copy(this.sourceData);
            data.otherConfig = this.otherConfig;
            data.animeConfig = this.animeConfig;
            return data;
        }

        /// <summary>
        /// With a fuel total of 0 this divides by zero.
        /// </summary>
        public float fuelPercent
        {
            get
            {
                return (this.currentFuel / this.fuel);
            }
        }

        public void initWithSource(Dictionary<string, object> source)
        {
            this.sourceData = source;
            this.loadData(this.sourceData);
        }

        /// <summary>
        /// Display lookups use keys built from spaceShipId, for example ship 3 reads "ShipAnime3"
        /// and "ShipConfig3".
        /// </summary>
        public void reloadWithSource(Dictionary<string, object> source)
        {
            // Refills currentFuel to the full tank before the display data is swapped.
            this.reset();
			this.shipId = DictionaryConvert.intValue(source, "spaceShipId", 0);
            this.animeConfig = SingletonData<DataUtils>.Instance.getUnitAnimes("ShipAnime" + shipId) as Dictionary<string, UnitAnimeObject>;
            string key = "ShipConfig" + shipId;
            this.otherConfig = SingletonData<DataUtils>.Instance.getDictionaryData(key);
            this._otherSpliceKeys = SingletonData<DataUtils>.Instance.getAnimeSpliceKeys(key);
            this._otherBulletCollisionBoxes = SingletonData<DataUtils>.Instance.getBulletCollisionBox(key);
            this._otherDisplaySkillObjects = SingletonData<DataUtils>.Instance.getOtherDisplaySkillObjects(key);
        }

        public override void loadData(Dictionary<string, object> config)
        {
            base.loadData(config);
            // Missing keys give 0 fuel and a 0 gold rate.
            this.originFuel = DictionaryConvert.floatValue(config, "fuel", 0f);
            this.additionFuel = 0f;
            // Starting fuel is full.
            this.currentFuel = this.fuel;
            this.goldRate = DictionaryConvert.floatValue(config, "gold", 0f);
            this.multiplyData.init(DictionaryConvert.dictionaryValue(config, "multiply", null));
            // The fuel meter takes the ship's config "speed" as its "score", and takes reduce and
            // speed from the stage's fuelObj "shipReduce" and "shipSpeed", each defaulting to 1.
            // battleData must already be set, which the constructor does before initWithSource.
            Dictionary<string, object> source = new Dictionary<string, object> {
                { 
                    "score",
                    DictionaryConvert.floatValue(config, "speed", 0f)
                },
                { 
                    "reduce",
                    DictionaryConvert.floatValue(this.battleData.stageData.fuelObj, "shipReduce", 1f)
                },
                { 
                    "speed",
                    DictionaryConvert.floatValue(this.battleData.stageData.fuelObj, "shipSpeed", 1f)
                }
            };
            this.fuelData.init(this.battleData, source);
            // Assigned after fuelData.init, so this 0.1 replaces any delay that init sets.
            this.fuelData.delay = 0.1f;
        }

        /// <summary>
        /// Returns the change actually applied. Once empty the ship stays empty, and fuel never
        /// rises above its current value: with 40 left, f = -10 and speedRate 2 give 20 and return
        /// -20.
        /// </summary>
        public float changeFuel(float f)
        {
            // An empty tank returns 0 at once and leaves the fuel untouched.
            if (FloatConvert.isZero(this.currentFuel))
            {
                return 0f;
            }
            float currentFuel = this.currentFuel;
            // The new value is clamped below at 0 and above at the old value. For example, with 5
            // left, f = -10 and speedRate 1 give 0, and the call returns -5.
            this.currentFuel = Mathf.Min(this.currentFuel, Mathf.Max((float) (currentFuel + (f * this.fuelData.speedRate)), (float) 0f));
            return (this.currentFuel - currentFuel);
        }

        public void reset()
        {
            // Sets the same full tank that loadData sets.
            this.currentFuel = this.fuel;
        }

        public object getOtherConfig(string key, object defaultValue = null)
        {
            // Each of these getters reads the otherConfig from the last reloadWithSource and
            // returns the default when the key is absent.
            return DictionaryConvert.objectValue(this.otherConfig, key, defaultValue);
        }
		
		public int getIntFromOtherConfig(string key, int defaultValue = 0)
		{
            return DictionaryConvert.intValue(this.otherConfig, key, defaultValue );
        }

		public float getFloatFromOtherConfig(string key, float defaultValue = 0f)
        {
            return DictionaryConvert.floatValue(this.otherConfig, key, defaultValue);
		}

		public bool getBoolFromOtherConfig(string key, bool defaultValue = false)
        {
            return DictionaryConvert.boolValue(this.otherConfig, key, defaultValue);
		}
		
		public string getStringFromOtherConfig(string key, string defaultValue = null)
        {
            return DictionaryConvert.stringValue(this.otherConfig, key, defaultValue);
        }

        public UnitAnimeObject getAnimeConfig(string key1, string key2 = null)
        {
            UnitAnimeObject animeObject;
            // A missing key gives null rather than throwing.
            if (this.animeConfig.TryGetValue(key1, out animeObject))
            {
                return animeObject;
            }
            return null;
        }

        public string getSpliceKey(string name)
        {
            UnitSpliceObject spliceObject = DictionaryConvert.objectValue<string, UnitSpliceObject>(this._otherSpliceKeys, name, null);
            // Returns null both when the name is absent and when its entry is null.
            if (spliceObject == null)
            {
                return null;
            }
            return spliceObject.key;
        }

        public UnitSpliceObject getSpliceObject(string name)
        {
            return DictionaryConvert.objectValue<string, UnitSpliceObject>(this._otherSpliceKeys, name, null);
        }

        public BulletCollisionBoxObject getBulletCollisionBox(string name = "normal")
        {
            // With no name given, the "normal" box is returned.
            return DictionaryConvert.objectValue<string, BulletCollisionBoxObject>(this._otherBulletCollisionBoxes, name, null);
        }

        public UnitOtherDisplaySkillObject[] getDisplaySkills(string key)
        {
            return DictionaryConvert.objectValue<string, UnitOtherDisplaySkillObject[]>(this._otherDisplaySkillObjects, key, null);
        }

        public override void cleanup()
        {
            // fuelData is cleaned up before battleData is cleared, and the base cleanup runs last.
            this.fuelData.cleanup();
            this.battleData = null;
            base.cleanup();
        }
    }
}
