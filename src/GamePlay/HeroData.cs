/*
 * Holds one hero's battle state: fuel, energy charge, attack with a team cap, skills and per-hero
 * display configs. The full constructor stores the battle and progression data and then runs
 * loadData, which sets fuel, attack and the charge rule. reloadWithSource must follow to fill the
 * skill list and config dictionaries that the getters read. Energy is a float counted in levels.
 * It is raised by update, chargeEnergy and chargeCooldown through the HeroChargeData rule, and
 * read back through clamped level, index and percentage properties. HeroSkillData wraps one skill
 * config, and the skin weapon skill's maxLevel sets how many energy levels a hero can fill.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class HeroData: BattleUnitData, IUnitConfigData
    {
        /// <summary>
        /// originFuel is the base tank from the progression data and additionFuel is the monster
        /// bonus. fuel is their sum floored at zero, and currentFuel is what remains during battle.
        /// </summary>
        public float originFuel;
        public float additionFuel;
        public float currentFuel;

        public bool isRelay;

        private Dictionary<string, UnitSpliceObject> _otherSpliceKeys;
        private Dictionary<string, BulletCollisionBoxObject> _otherBulletCollisionBoxes;
        private Dictionary<string, UnitOtherDisplaySkillObject[]> _otherDisplaySkillObjects;
        private List<object> _chargeConfig;
        private Dictionary<string, object> otherConfig;
        private Dictionary<string, UnitAnimeObject> animeConfig;
        private Dictionary<string, object> weaponConfig;

        public int highEnergyLevel;
        /// <summary>
        /// Counts charged levels as a float, so 2.4 means two full levels plus 40% of the third. It
        /// is not capped when raised, only when read through the level properties.
        /// </summary>
        public float currentEnergy;
        /// <summary>
        /// Holds raw energy passed to chargeEnergy while the charge rule has no energy divisor.
        /// update converts it to levels and zeroes it once energyExist is true.
        /// </summary>
        public float enemyEnergy;

        public BattleData battleData;
        public Dictionary<string, object> sourceData;
        public HeroId heroId;
        public int skinId;
        public float skeletonScale;
        public CooldownData attackCooldownData;

        /// <summary>
        /// Starts true in the parameterless constructor and nothing in this class clears it, so
        /// update skips all charging until other code sets it to false.
        /// </summary>
        public bool disableCharge;
        private ExtendList<HeroSkillData> skillDatas;

        public int index;
        public float dps;
        public float followerAttackDamageRate;
        public float followerSkillDamageRate;
        public float combinerAttackDamageRate;
        public float combinerSkillDamageRate;

        public float fuel {
            get {
                return Mathf.Max(0f, originFuel + additionFuel);
            }
        }

        /// <summary>
        /// Clamps the level to a valid zero-based slot. With a max of 3 levels and currentEnergy
        /// 3.0, the level is 3 but the index is 2, so a full bar still maps to the last slot.
        /// </summary>
        public int currentEnergyIndex {
            get {
                return Mathf.Min(currentEnergyLevel, currentMaxEnergyLevel - 1);
            }
        }

        public int maxEnergyLevel {
            get {
                return _chargeConfig.Count;
            }
        }

        /// <summary>
        /// At least 1, taken from the maxLevel of the skill whose type is skinWeapon. getSkillData
        /// searches the skill list, so this depends on reloadWithSource having filled it.
        /// </summary>
        public int currentMaxEnergyLevel {
            get {
                return Mathf.Max(1, getSkillData(HeroSkillData.HeroSkillTypeSkinWeapon).maxLevel);
            }
        }

        /// <summary>
        /// Floors currentEnergy and clamps it into 0..currentMaxEnergyLevel. With a max of 3,
        /// currentEnergy 2.4 gives 2 and 7.0 gives 3.
        /// </summary>
        public int currentEnergyLevel {
            get {
                return Mathf.Min(Mathf.Max(Mathf.FloorToInt(currentEnergy), 0), currentMaxEnergyLevel);
            }
        }

        /// <summary>
        /// Fill of the slot at currentEnergyIndex, clamped to 0..1. With a max of 3, currentEnergy
        /// 2.4 gives index 2 at 0.4, and 3.0 gives index 2 at 1, so a full charge shows the last
        /// slot as full.
        /// </summary>
        public float currentEnergyPercentage {
            get {
                return Mathf.Min(Mathf.Max(currentEnergy - currentEnergyIndex, 0f), 1f);
            }
        }

        public List<object> skinLevels {
            get {
                return new List<object>();
            }
        }

        /// <summary>
        /// Ratio of the effective attack to the configured base attack; the epsilon keeps a zero
        /// base from dividing by zero. A base of 400 and an effective attack of 600 give 1.5.
        /// </summary>
        public float attackRate {
            get {
                return attack / Mathf.Max(basicAttack, Mathf.Epsilon);
            }
        }

        /// <summary>
        /// Reads attack from the "basic" entry of sourceData; the Dictionary indexer throws
        /// KeyNotFoundException if that entry is absent.
        /// </summary>
        public float basicAttack {
            get {
                Dictionary<string, object> basicData = sourceData["basic"].toDictionary();
                return basicData.floatValue("attack");
            }
        }

        public MonsterUnitData monsterData;

        public EduHeroData eduHeroData;

        public HeroOtherGunObject otherGunObject;

        public float fuelPercent {
            get {
                return currentFuel / fuel;
            }
        }

        /// <summary>
        /// A team limit of zero means no cap. Otherwise attack is the smaller of the unit's own
        /// attack and the limit, so 500 with a limit of 300 gives 300.
        /// </summary>
        public override float attack {
            get {
                float teamLimitAttack = battleData.bossTeamData.heroLimitAttack();
                if (teamLimitAttack.isZero())
                {
                    return base.attack;
                }
                else
                {
                    return Mathf.Min(base.attack, teamLimitAttack);
                }
            }
        }

        private HeroChargeData chargeData;

        public HeroData(): base()
        {
            disableCharge = true;
            skillDatas = new ExtendList<HeroSkillData>();
        }

        /// <summary>
        /// eduHeroData and battleData are assigned before initWithSource because loadData reads
        /// eduHeroData for attack, fuel and skill level.
        /// </summary>
        public HeroData(BattleData battleData, EduHeroData eduHeroData, Dictionary<string, object> parameters, int index): this()
        {
            this.index = index;
            this.battleData = battleData;
            this.eduHeroData = eduHeroData;
            initWithSource(parameters);
        }

        ~HeroData()
        {
            _otherSpliceKeys = null;
            _otherBulletCollisionBoxes = null;
            _otherDisplaySkillObjects = null;
        }

        public override object copy()
        {
            // Fields not set by the base copy are assigned here. The dictionaries are assigned by
            // reference, so the copy and the original share the same config objects, while
            // chargeData is taken from its own copy() call.
            HeroData _copy = base.copy() as HeroData;
            _copy.sourceData = sourceData;
            _copy.battleData = battleData;
            _copy.eduHeroData = eduHeroData;
            _copy.heroId = heroId;
            _copy.originFuel = originFuel;
            _copy.additionFuel = additionFuel;
            _copy.currentFuel = currentFuel;
            _copy.currentEnergy = currentEnergy;
            _copy.enemyEnergy = enemyEnergy;
            _copy.highEnergyLevel = highEnergyLevel;
            _copy.disableCharge = disableCharge;
            _copy.otherConfig = otherConfig;
            _copy.animeConfig = animeConfig;
            _copy.weaponConfig = weaponConfig;
            _copy.skeletonScale = skeletonScale;
            _copy.attackCooldownData = attackCooldownData;
            _copy.skillDatas = skillDatas;
            _copy.skinId = skinId;
            _copy.index = index;
            _copy.dps = dps;
            _copy.followerAttackDamageRate = followerAttackDamageRate;
            _copy.followerSkillDamageRate = followerSkillDamageRate;
            _copy.combinerAttackDamageRate = combinerAttackDamageRate;
            _copy.combinerSkillDamageRate = combinerSkillDamageRate;
            _copy.chargeData = chargeData.copy() as HeroChargeData;
            return _copy;
        }

        public void initWithSource(Dictionary<string, object> source)
        {
            sourceData = source;
            loadData(sourceData);
        }

        /// <summary>
        /// Rebuilds what depends on skills and the hero id: it refills health and fuel, empties
        /// energy, then loads every skill and the per-hero config dictionaries. loadData must have
        /// run first, since reset uses attackCooldownData and the config keys use heroId.
        /// </summary>
        public void reloadWithSource(Dictionary<string, object> source)
        {
            reset();
            useCurrentEnergy();
            //hero skill
            skillDatas.Clear();
            Dictionary<string, object> datas0 = source.dictionaryValue("skills");
            // Each entry of "skills" names a skillId and level. The handler can return several
            // configs for that pair and each becomes its own HeroSkillData, so the list can hold
            // more items than there are entries.
            foreach (KeyValuePair<string, object> pair in datas0)
            {
                Dictionary<string, object> data = pair.Value.toDictionary();
                int skillId = data.intValue("skillId");
                int level = data.intValue("level");
                
                List<object> skillConfigs = DataHandler<HeroSkillDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillConfig(skillId, level);
                
                foreach (object skillConfig in skillConfigs)
                {
                    HeroSkillData skillData = new HeroSkillData();
                    skillData.loadConfig(skillConfig.toDictionary());
                    skillDatas.Add(skillData);
                }
            }
            
            // refresh weaponConfig
            int key = (int)heroId;
            weaponConfig = SingletonData<DataUtils>.Instance.getDictionaryData("WeaponConfig" + key);
            animeConfig =  SingletonData<DataUtils>.Instance.getUnitAnimes("HeroAnime" + key) as Dictionary<string, UnitAnimeObject>;
            string otherKey = "HeroConfig" + key;
            otherConfig = SingletonData<DataUtils>.Instance.getDictionaryData(otherKey);
            _otherSpliceKeys = SingletonData<DataUtils>.Instance.getAnimeSpliceKeys(otherKey);
            _otherBulletCollisionBoxes = SingletonData<DataUtils>.Instance.getBulletCollisionBox(otherKey);
            _otherDisplaySkillObjects = SingletonData<DataUtils>.Instance.getOtherDisplaySkillObjects(otherKey);
            // The gun data is read from the "gun" entry of the config loaded just above, so this
            // line must come after otherConfig is set.
            otherGunObject = new HeroOtherGunObject(getOtherConfig("gun").toDictionary());
        }

        /// <summary>
        /// Runs base.loadData first and then overwrites attack and fuel with values from
        /// eduHeroData, so eduHeroData must be set before this is called.
        /// </summary>
        public override void loadData(Dictionary<string, object> config)
        {
            base.loadData(config);

            originAttack = eduHeroData.attack;
            originFuel = eduHeroData.fuel;
            additionFuel = 0f;
            // additionFuel was just zeroed, so the tank starts full at originFuel, or at 0 if that
            // is negative.
            currentFuel = fuel;
            heroId = (HeroId)config.intValue("heroId");
            skinId = config.intValue("skinId");
            attackCooldownData = new CooldownData();
            _chargeConfig = config.listValue("charge");

            currentEnergy = 0f;
            highEnergyLevel = config.intValue("highEnergyLevel");
            followerAttackDamageRate = config.floatValue("followerAttackDamageRate", 1f);
            followerSkillDamageRate = config.floatValue("followerSkillDamageRate", 1f);
            combinerAttackDamageRate = config.floatValue("combinerAttackDamageRate", 1f);
            combinerSkillDamageRate = config.floatValue("combinerSkillDamageRate", 1f);
            // The charge rule is the entry of the "charge" list at skill level minus one, so skill
            // level 1 uses entry 0 and level 3 uses entry 2.
            chargeData = new HeroChargeData(_chargeConfig.dictionaryValue(eduHeroData.skillLevel - 1));
        }

        private void reloadSkillData(Dictionary<string, object> source)
        {

        }

        public override float changeLives(float lives)
        {
            // A hero at zero or less health ignores further changes and reports 0, so the base
            // class is never asked to change a dead hero.
            if (health <= 0f)
            {
                return 0f;
            }
            else
            {
                float changed = base.changeLives(lives);

                return changed;
            }
        }

        /// <summary>
        /// Fuel can only fall here: the new value is the previous one plus speedRate times f,
        /// floored at 0 and never above the previous value. With currentFuel 10 and speedRate 2, f
        /// = -3 gives 4 and returns -6, while f = +3 keeps 10 and returns 0. An empty tank returns
        /// 0 at once.
        /// </summary>
        public float changeFuel(float f)
        {
            if (currentFuel.isZero())
            {
                return 0f;
            }
            float prevF = currentFuel;
            currentFuel = Mathf.Min(currentFuel, Mathf.Max(prevF + battleData.fuelData.speedRate * f, 0f));
            return currentFuel - prevF;
        }

        /// <summary>
        /// The attack cooldown always ticks, and charging follows only when disableCharge is false.
        /// With a charge time of 5, a dt of 0.5 adds 0.1 level.
        /// </summary>
        public void update(float dt)
        {
            attackCooldownData.update(dt);
            if (disableCharge)
            {
                return;
            }
            if (chargeData.timeExist)
            {
                currentEnergy += dt / chargeData.time;
            }
            // Buffered enemy energy is divided by the energy cost and then cleared, so 30 buffered
            // with an energy of 60 adds half a level.
            if (enemyEnergy > 0f && chargeData.energyExist)
            {
                currentEnergy += enemyEnergy / chargeData.energy;
                enemyEnergy = 0f;
            }
        }

        /// <summary>
        /// Refills health and fuel and clears the attack cooldown; energy is left as it is.
        /// </summary>
        public void reset()
        {
            updateHealthByRate(1f);
            currentFuel = fuel;
            attackCooldownData.cooldowning = false;
        }

        public bool canDropHighEnergy()
        {
            return highEnergyLevel <= currentMaxEnergyLevel;
        }

        /// <summary>
        /// With an energy cost, the amount becomes levels at once, so 30 with a cost of 60 adds
        /// 0.5. Without one, it is held in enemyEnergy for update.
        /// </summary>
        public void chargeEnergy(float energy)
        {
            if (chargeData.energyExist)
            {
                currentEnergy += energy / chargeData.energy;
            }
            else
            {
                enemyEnergy += energy;
            }
        }

        /// <summary>
        /// Checks timeExist and divides by chargeData.time.
        /// </summary>
        public void chargeCooldown(float cooldown)
        {
            // The cooldown is counted in the same units as update's dt, so 2 with a charge time of
            // 5 adds 0.4 level.
            if (chargeData.timeExist)
            {
                currentEnergy += cooldown / chargeData.time;
            }
        }

        public void useCurrentEnergy()
        {
            currentEnergy = 0f;
            enemyEnergy = 0f;
        }

        /// <summary>
        /// Sets energy to exactly currentMaxEnergyLevel, which the percentage property reads as the
        /// last slot filled to 1.
        /// </summary>
        public void fullChargeEnergy()
        {
            currentEnergy = currentMaxEnergyLevel;
            enemyEnergy = 0f;
        }

        /// <summary>
        /// Matches on the type string each skill read from its own config, such as
        /// HeroSkillData.HeroSkillTypeSkinWeapon.
        /// </summary>
        public HeroSkillData getSkillData(string type)
        {
            return skillDatas.Find(x => x.type.equals(type));
        }

        public object getWeaponConfig(string key)
        {
            return weaponConfig.objectValue(key);
        }

        public object getOtherConfig(string key, object defaultValue = null)
        {
            return otherConfig.objectValue(key);
        }

        /// <summary>
        /// The typed getters pass their default to the dictionary helpers, so a key missing from
        /// the hero's config yields that default.
        /// </summary>
        public int getIntFromOtherConfig(string key, int defaultValue = 0)
        {
            return otherConfig.intValue(key, defaultValue);
        }

        public float getFloatFromOtherConfig(string key, float defaultValue = 0f)
        {
            return otherConfig.floatValue(key, defaultValue);
        }

        public bool getBoolFromOtherConfig(string key, bool defaultValue = false)
        {
            return otherConfig.boolValue(key, defaultValue);
        }

        public string getStringFromOtherConfig(string key, string defaultValue = null)
        {
            return otherConfig.stringValue(key, defaultValue);
        }

        /// <summary>
        /// Looks up only key1 in the anime dictionary and returns null when it is absent.
        /// </summary>
        public UnitAnimeObject getAnimeConfig(string key1, string key2 = null)
        {
            UnitAnimeObject animeObject;
            if (animeConfig.TryGetValue(key1, out animeObject))
            {
                return animeObject;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the splice object's key, or null when no object is stored under name.
        /// </summary>
        public string getSpliceKey(string name)
        {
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

        public BulletCollisionBoxObject getBulletCollisionBox(string name = "normal")
        {
            return _otherBulletCollisionBoxes.objectValue(name);
        }

        public UnitOtherDisplaySkillObject[] getDisplaySkills(string key)
        {
            return _otherDisplaySkillObjects.objectValue(key);
        }

        /// <summary>
        /// The prompt lists live under "params" in sourceData, which HeroTeamData adds when it
        /// builds each hero. An entry matches when both its chapterId and groupId equal the current
        /// stage's, and a missing list means no prompt. Each list item is cast to a dictionary, so
        /// an item of another type throws InvalidCastException.
        /// </summary>
        public bool needHeroSkillPrompt()
        {
            List<object> skillList = sourceData.dictionaryValue("params").dictionaryValue("prompt").listValue("heroSkill");
            if (skillList == null)
            {
                return false;
            }
            
            int chapterId = battleData.stageData.chapterId;
            int groupId = battleData.stageData.groupId;
            foreach (Dictionary<string, object> config in skillList)
            {
                if (config.intValue("chapterId") == chapterId && config.intValue("groupId") == groupId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same check as needHeroSkillPrompt, run against the "monsterSkill" list.
        /// </summary>
        public bool needMonsterSkillPrompt()
        {
            List<object> skillList = sourceData.dictionaryValue("params").dictionaryValue("prompt").listValue("monsterSkill");
            
            int chapterId = battleData.stageData.chapterId;
            int groupId = battleData.stageData.groupId;
            if (skillList == null)
            {
                return false;
            }
            foreach (Dictionary<string, object> config in skillList)
            {
                if (config.intValue("chapterId") == chapterId && config.intValue("groupId") == groupId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes the bonus from zero, so repeated calls don't stack. originFuel 100 with
        /// addFuelRate 0.2 and addFuel 10 gives 30, so fuel becomes 130 and the tank is refilled.
        /// </summary>
        public void updateFuelByMonsterData()
        {
            additionFuel = 0f;
            if (monsterData == null)
            {
                return;
            }
            additionFuel += monsterData.instanceData.monsterData.addFuelRate * originFuel + monsterData.instanceData.monsterData.addFuel;
            currentFuel = fuel;
        }

        /// <summary>
        /// Scales both parts and refills the tank, so 100 + 30 at rate 0.5 gives 50 + 15 = 65. This
        /// changes originFuel itself, so two calls at 0.5 leave a quarter.
        /// </summary>
        public void updateFuelByRate(float rate)
        {
            additionFuel *= rate;
            originFuel *= rate;
            currentFuel = fuel;
        }

        /// <summary>
        /// Drops the references to battle, monster and progression data before the base cleanup.
        /// </summary>
        public override void cleanup()
        {
            battleData = null;
            monsterData = null;
            eduHeroData = null;
            base.cleanup();
        }
    }

    public class HeroChargeUnitObject
    {
        public Unit unit;
        public int count;
    }

    public struct HeroBulletPostionObject
    {
        public Vector3 position;
        public float scaleX;

        public HeroBulletPostionObject(Vector3 position, float scaleX)
        {
            this.position = position;
            this.scaleX = scaleX;
        }
    }

    public struct HeroOtherGunObject
    {
        public string gunBone;
        public bool hasGun;
        public Vector3 gunPos;
        public Vector2 gunSize;

        /// <summary>
        /// Reads the gun settings from a dictionary. Position and size are stored as strings and
        /// parsed through StringConvert before conversion.
        /// </summary>
        public HeroOtherGunObject(Dictionary<string, object> parameters)
        {
            gunBone = parameters.stringValue("gunBone");
            hasGun = parameters.boolValue("hasGun");
            gunPos = StringConvert.pointValue(parameters.stringValue("gunPos")).toMP();
            gunSize = StringConvert.sizeValue(parameters.stringValue("gunSize")).toMP();
        }
    }

    public class HeroChargeData: NSObject
    {
        public bool timeExist;
        public bool energyExist;
        public float time;
        public float energy;
        public int index;

        public HeroChargeData(Dictionary<string, object> parameters)
        {
            updateByParameters(parameters);
        }

        /// <summary>
        /// All four fields are reset first, so a key absent from the new dictionary does not keep
        /// an old value. Each flag follows the key's presence, not its value.
        /// </summary>
        public void updateByParameters(Dictionary<string, object> parameters)
        {
            time = 0f;
            timeExist = false;
            energy = 0f;
            energyExist = false;
            object valueObj;
            if (parameters.TryGetValue("time", out valueObj))
            {
                time = valueObj.toFloat();
                timeExist = true;
            }
            if (parameters.TryGetValue("energy", out valueObj))
            {
                energy = valueObj.toFloat();
                energyExist = true;
            }
        }
    }

    /// <summary>
    /// One skill from the hero skill config. Its type is what getSkillData matches, and for the
    /// skinWeapon type its maxLevel sets the hero's number of energy levels.
    /// </summary>
    public class HeroSkillData
    {
        public int skillId { get; private set; }
        public int level { get; private set; }
        public string type { get; private set; }
        public int maxLevel { get; private set; }
        public Dictionary<string, object> skillStatus;
        public Dictionary<string, object> skillConfig;

        public static string HeroSkillTypeSkinWeapon = "skinWeapon";
        public static string HeroSkillTypeSkinShield = "skinShield";
        public static string HeroSkillTypeSkinIncrease = "skinIncrease";

        public HeroSkillData()
        {
        }

        /// <summary>
        /// skillId and level come from the outer dictionary, while type and maxLevel come from its
        /// nested "skillConfig".
        /// </summary>
        public void loadConfig(Dictionary<string, object> config)
        {
            skillId = config.intValue("skillId");
            level = config.intValue("level");
            skillConfig = config.dictionaryValue("skillConfig");
            type = skillConfig.stringValue("type");
            skillStatus = skillConfig.copy();
            maxLevel = skillConfig.intValue("maxLevel");
        }
    }
}
