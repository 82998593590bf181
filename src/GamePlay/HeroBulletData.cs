/*
 * Describes how a hero weapon or skill fires. loadConfig reads count, wave, cooldown, interval,
 * speed, shoot offset, effect time and number settings, and some subclasses add a locus type and a
 * locus dictionary for the bullet path. createAttackInstance turns one trigger into
 * HeroAttackInstance objects with staggered delays and hands each one to the listener; when a shot
 * fires, the manager asks updateLocusConfig for a per-shot locus copy fitted to the hero's facing
 * and position. update repeats fire every shootInterval, and isDone reports when effectTime has
 * run out. Line data mirrors angles and alternates hOffset, charge data spreads homing shots over
 * bosses, and parabola data builds an arc sized by the battle space box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class HeroBulletData : NSObject
    {
        /// <summary>
        /// waveType values: "wave" gives each wave the same interval-spaced delays, and any other
        /// value spreads count shots over the cooldown.
        /// </summary>
        public static string HeroBulletWaveTypeSingle = "single";

        public static string HeroBulletWaveTypeWave = "wave";

        public static string HeroBulletTypeBullet = "bullet";

        public static string HeroBulletTypeDefault = "default";

        public static string HeroBulletTypeCharge = "charge";

        public static string HeroBulletTypeLaser = "laser";

        public static string HeroBulletTypeMissile = "missile";

        public static string HeroBulletTypeLeaf = "leaf";
        
        public static string HeroBulletTypeCritical = "critical";
        
        public static string HeroBulletTypeDog = "dog";

        public static string HeroBulletTypeStrike = "strike";

        public static string HeroBulletTypeSatelliteStrike = "satelliteStrike";

        public static string HeroBulletTypeChain = "chain";

        public static string HeroBulletTypeRotatingChain = "rotatingChain";

        public static string HeroBulletTypeOnePunch = "onePunch";

        public static string HeroBulletTypeParabola = "parabola";

        public HeroBulletDataDelegate listener;

        public Dictionary<string, object> config { get; protected set; }

        public string bulletType { get; protected set; }

        /// <summary>
        /// loadConfig sets this equal to bulletType; HeroAttackManager uses it to fetch the base
        /// attack config for each shot.
        /// </summary>
        public string configType;

        public Dictionary<string, object> numberConfig { get; protected set; }

        public float speed { get; protected set; }

        public float cooldown;

        /// <summary>
        /// Time since the last shot fired from update; loadConfig starts it at shootInterval, so
        /// the first update fires at once.
        /// </summary>
        private float _currentDelay;

        public int count { get; protected set; }

        public int wave { get; protected set; }

        /// <summary>
        /// Remaining active time for update-driven fire; it defaults to 0, so isDone is true until
        /// a config sets it.
        /// </summary>
        protected float effectTime;

        protected string waveType;

        public float interval { get; protected set; }

        protected float shootInterval
        {
            get
            {
                // Example: cooldown 1.2 with wave 3 gives 0.4 in wave mode, and with count 4 in
                // single mode gives 0.3. A zero divisor yields float infinity, or NaN if cooldown
                // is also 0, and throws no exception.
                return waveType == HeroBulletData.HeroBulletWaveTypeWave ? cooldown / wave : cooldown / count;
            }
        }

        public string locusType { get; protected set; }

        public Dictionary<string, object> locusConfig { get; protected set; }

        public string shootBone { get; protected set; }

        public float shootOffsetX { get; protected set; }

        public float shootOffsetY { get; protected set; }

        public static HeroBulletData getBulletData(string type)
        {
            return DataUtils.Instance.getHeroBulletData(type);
        }

        ~HeroBulletData()
        {
            this.locusConfig = null;
            this.config = null;
            this.listener = null;
        }

        public virtual void loadConfig(Dictionary<string, object> config)
        {
            // The dictionary is kept as passed, not copied; HeroAttackManager hands in its own
            // copy.
            this.config = config;
            var type = DictionaryConvert.stringValue(config, "type", null);
            this.bulletType = this.configType = type;
            this.count = DictionaryConvert.intValue(config, "count", 1);
            // A config without a "number" key falls back to null.
            this.numberConfig = ObjectConvert.toDictionary(config.ContainsKey("number") ? config["number"] : null, null);
            this.speed = DictionaryConvert.floatValue(config, "speed", 0.0f);
            this.cooldown = DictionaryConvert.floatValue(config, "cooldown", 0.0f);
            this.waveType = DictionaryConvert.stringValue(config, "waveType", HeroBulletData.HeroBulletWaveTypeSingle);
            this.wave = DictionaryConvert.intValue(config, "wave", 1);
            this.interval = DictionaryConvert.floatValue(config, "interval", 0.0f);
            var shootOffset = DictionaryConvert.dictionaryValue(config, "shootOffset", null);
            this.shootBone = DictionaryConvert.stringValue(shootOffset, "bone", null);
            this.shootOffsetX = DictionaryConvert.floatValue(shootOffset, "x", 0.0f);
            this.shootOffsetY = DictionaryConvert.floatValue(shootOffset, "y", 0.0f);
            this.effectTime = DictionaryConvert.floatValue(config, "effectTime", 0.0f);
            this._currentDelay = this.shootInterval;
        }

        public virtual void createAttackInstance(float delay)
        {
            // Wave mode ignores delay and makes wave * count shots, with the same delays in each
            // wave. Example: wave 2, count 3 and interval 0.1 give 0, 0.1, 0.2, 0, 0.1, 0.2.
            if (this.waveType == HeroBulletData.HeroBulletWaveTypeWave)
            {
                for (var i = 0; i < this.wave; i++)
                {
                    for (var j = 0; j < this.count; j++)
                    {
                        var instance = createAttackInstance();
                        instance.delay = j * this.interval;
                        instance.currentDelay = 0;
                    }
                }
            }
            else
            {
                // Single mode spreads count shots over what is left of the cooldown. Example:
                // cooldown 1.0, delay 0.2 and count 4 give a spacing of 0.2 and delays 0, 0.2,
                // 0.4, 0.6; count 0 makes no shots.
                var newDelay = (this.cooldown - delay) / this.count;
                for (var i = 0; i < this.count; i++)
                {
                    var instance = createAttackInstance();
                    instance.delay = newDelay * i;
                    instance.currentDelay = 0;
                }
            }
        }

        /// <summary>
        /// The instance reaches the listener before the caller sets its delay; the caller then
        /// writes to the same object, so the queued shot holds those values. listener must be set
        /// first.
        /// </summary>
        protected virtual HeroAttackInstance createAttackInstance()
        {
            var instance = new HeroAttackInstance();
            instance.bulletData = this;
            this.listener.addAttackInstance(instance);
            return instance;
        }

        /// <summary>
        /// Base locus: a copy of locusConfig, or null when the type never set one; position is left
        /// unchanged.
        /// </summary>
        public virtual Dictionary<string, object> updateLocusConfig(float heroScaleX, ref Vector3 position, Hero hero = null)
        {
            if (this.locusConfig == null) return null;
            return DictionaryConvert.copy<string, object>(this.locusConfig);
        }

        /// <summary>
        /// Hooks for target-driven loci; they return false and do nothing here, and
        /// HeroChargeBulletData overrides both.
        /// </summary>
        public virtual bool needUpdateLocusWithTarget()
        {
            return false;
        }

        public virtual void updateLocusConfig(Dictionary<string, object> locusConfig, List<Unit> targets)
        {
        }

        /// <summary>
        /// Example: shootInterval 0.5 with dt 0.2 sums 0.2, 0.4, 0.6 and fires at 0.6, which is
        /// also taken off effectTime before the sum resets; effectTime only drops when a shot
        /// fires.
        /// </summary>
        public virtual void update(float dt)
        {
            this._currentDelay += dt;
            if (this._currentDelay >= this.shootInterval)
            {
                createAttackInstance(0);
                this.effectTime -= this._currentDelay;
                this._currentDelay = 0;
            }
        }

        public virtual bool isDone()
        {
            return this.effectTime <= 0;
        }

        /// <summary>
        /// listener and _currentDelay are not assigned here; the dictionaries go through
        /// DictionaryConvert.copy.
        /// </summary>
        public override object copy()
        {
            var data = base.copy() as HeroBulletData;
            data.bulletType = this.bulletType;
            data.configType = this.configType;
            data.config = DictionaryConvert.copy<string, object>(this.config);
            data.speed = this.speed;
            data.count = this.count;
            data.cooldown = this.cooldown;
            data.wave = this.wave;
            data.interval = this.interval;
            data.numberConfig = DictionaryConvert.copy<string, object>(this.numberConfig);
            data.locusType = this.locusType;
            data.locusConfig = DictionaryConvert.copy<string, object>(this.locusConfig);
            data.shootBone = this.shootBone;
            data.shootOffsetX = this.shootOffsetX;
            data.shootOffsetY = this.shootOffsetY;
            data.effectTime = this.effectTime;
            data.waveType = this.waveType;
            return data;
        }
    }

    public class HeroLineBulletData : HeroBulletData
    {
        /// <summary>
        /// Toggles on each created instance, so the offsets run +hOffset, -hOffset, +hOffset; copy
        /// does not carry this flag.
        /// </summary>
        private bool hOffsetBoolean;

        public float hOffset { get; protected set; }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            this.locusType = LocusType.Line;
            var distance = FloatConvert.toMP(DictionaryConvert.floatValue(config, "distance", 0));
            var angle = FloatConvert.toRadian(DictionaryConvert.floatValue(config, "angle", 0));
            // locusConfig starts as the whole config plus the derived line values; the targetVec
            // set here is measured from the origin and is rebuilt for each shot in
            // updateLocusConfig.
            this.locusConfig = DictionaryConvert.copy<string, object>(config);
            this.locusConfig["distance"] = distance;
            this.locusConfig["speed"] = this.speed;
            this.locusConfig["targetRadian"] = angle;
            this.locusConfig["targetVec"] = distance * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
            this.hOffset = DictionaryConvert.floatValue(config, "hOffset", 0);
        }

        protected override HeroAttackInstance createAttackInstance()
        {
            var instance = base.createAttackInstance();
            if (this.hOffsetBoolean)
            {
                instance.hOffset = -this.hOffset;
                this.hOffsetBoolean = false;
            }
            else
            {
                instance.hOffset = this.hOffset;
                this.hOffsetBoolean = true;
            }
            return instance;
        }

        public override Dictionary<string, object> updateLocusConfig(float heroScaleX, ref Vector3 position, Hero hero = null)
        {
            var locusConfig = DictionaryConvert.copy<string, object>(this.locusConfig);
            var angle = DictionaryConvert.floatValue(locusConfig, "targetRadian");
            var distance = DictionaryConvert.floatValue(locusConfig, "distance");
            // Facing left mirrors the angle across the vertical axis: an angle of 0.3 becomes
            // FC.PI - 0.3.
            angle = heroScaleX > 0 ? angle : (FC.PI - angle);
            locusConfig["targetRadian"] = angle;
            var vec = distance * FloatConvert.toV3(angle);
            var heroPosition = position;
            // targetVec becomes an absolute point, the hero position plus distance along the
            // angle; position itself is not changed.
            locusConfig["targetVec"] = heroPosition + vec;
            return locusConfig;
        }

        public override object copy()
        {
            var data = base.copy() as HeroLineBulletData;
            data.hOffset = this.hOffset;
            return data;
        }
    }

    public class HeroChargeBulletData : HeroBulletData
    {
        /// <summary>
        /// Tally of how many shots from the current trigger went at each boss; createAttackInstance
        /// clears it, and copies share it.
        /// </summary>
        private List<HeroChargeUnitObject> sharedUnits;

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            this.locusType = LocusType.HomingFollow;
            // Interval and angle come from the "homing" sub-dictionary.
            var interval = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(config, "homing"), "interval");
            this.locusConfig = DictionaryConvert.copy<string, object>(config);
            this.locusConfig["speed"] = this.speed;
            this.locusConfig["homingInterval"] = interval;
            this.locusConfig["homingAngle"] = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(config, "homing"), "angle");
            this.sharedUnits = new List<HeroChargeUnitObject>();
        }

        public override void createAttackInstance(float delay)
        {
            this.sharedUnits.Clear();
            base.createAttackInstance(delay);
        }

        public override Dictionary<string, object> updateLocusConfig(float heroScaleX, ref Vector3 position, Hero hero = null)
        {
            var locusConfig = DictionaryConvert.copy<string, object>(this.locusConfig);
            // The start heading is 0 when facing right and FC.PI when facing left.
            var startRadian = heroScaleX > 0 ? 0 : FC.PI;
            locusConfig["startRadian"] = startRadian;
            return locusConfig;
        }

        public override bool needUpdateLocusWithTarget()
        {
            return true;
        }

        public override void updateLocusConfig(Dictionary<string, object> locusConfig, List<Unit> targets)
        {
            // With no targets, locusConfig gets no targetUnit.
            if (targets == null || targets.Count == 0) return;
            // 获得被锁的最少的一个unit
            HeroChargeUnitObject chose = null;
            foreach (var i in targets)
            {
                // Non-boss targets are skipped; if every target is a non-boss, no targetUnit is
                // set.
                if (i.group != UnitGroup.Boss) continue;
                var index = sharedUnits.FindIndex(s => s.unit == i);
                // An unseen boss is taken at once with a fresh tally, which ends the search even
                // if earlier bosses were seen. Example: with bosses A and B, the first shot picks
                // A, the second sees A at 1 and picks the new B, and the third finds both at 1 and
                // keeps A.
                if (IntConvert.isNotFound(index))
                {
                    chose = new HeroChargeUnitObject();
                    chose.unit = i;
                    chose.count = 0;
                    sharedUnits.Add(chose);
                    break;
                }
                else
                {
                    var item = this.sharedUnits[index];
                    var count = item.count;
                    // Ties keep the earlier unit. The chosen unit's count is raised below, so
                    // later picks are spread too.
                    if (chose == null || count < chose.count)
                    {
                        chose = item;
                    }
                }
            }

            if (chose != null)
            {
                chose.count++;
                locusConfig["targetUnit"] = chose.unit;
            }
        }

        public override object copy()
        {
            var data = base.copy() as HeroChargeBulletData;
            // The list is shared, not copied, so a copy and its source tally the same targets.
            data.sharedUnits = this.sharedUnits;
            return data;
        }
    }

    /// <summary>
    /// The classes below add no members. The line-based ones get mirrored straight paths; the
    /// others keep locusConfig null, because the base loadConfig never sets it, so their
    /// updateLocusConfig returns null.
    /// </summary>
    public class HeroDefaultBulletData : HeroLineBulletData
    {
    }

    public class HeroLaserBulletData : HeroBulletData
    {
    }

    public class HeroMissileBulletData : HeroLineBulletData
    {
    }

    public class HeroLeafBulletData : HeroBulletData
    {
    }

    public class HeroCriticalBulletData : HeroLineBulletData
    {
    }
    
    public class HeroDogBulletData : HeroLineBulletData
    {
    }

    public class HeroStrikeBulletData : HeroBulletData
    {
    }

    public class HeroSatelliteStrikeBulletData : HeroStrikeBulletData
    {
    }

    public class HeroChainBulletData : HeroBulletData
    {
    }

    public class HeroRotatingChainBulletData : HeroBulletData
    {
    }

    public class HeroOnePunchBulletData : HeroBulletData
    {
    }

    public class HeroParabolaBulletData : HeroBulletData
    {
        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            this.locusType = LocusType.DecliningParabolaLocus;
            this.locusConfig = DictionaryConvert.copy<string, object>(config);
        }

        public override Dictionary<string, object> updateLocusConfig(float heroScaleX, ref Vector3 position, Hero hero)
        {
            var locusConfig = DictionaryConvert.copy<string, object>(this.locusConfig);
            // Facing comes from hero.node.scaleX rather than heroScaleX, so hero must be non-null;
            // sgn is 1 or -1.
            var sgn = hero.node.scaleX / Mathf.Abs(hero.node.scaleX);
            var battleData = hero.baseNode.baseData as BattleData;
            var spaceBox = battleData.spaceBox;
            var heroPosition = position;

            // Example: length 0.5 and a spaceBox width of 800 give lengthWidth 400. From x 100
            // facing right, the vertex is at x 300 and the target at x 500, at the start height.
            // distance 0.2 with a height of 600 raises the vertex y by 120.
            var lengthWidth = DictionaryConvert.floatValue(locusConfig, "length") * spaceBox.width;
            var xOffset = heroPosition.x + sgn * (lengthWidth * 0.5f);
            var yOffset = heroPosition.y + DictionaryConvert.floatValue(locusConfig, "distance") * spaceBox.height;

            locusConfig["radian"] = FC.PI_2;
            locusConfig["startVec"] = heroPosition;
            locusConfig["vertex"] = new Vector3(xOffset, yOffset);
            locusConfig["targetVec"] = new Vector3(heroPosition.x + sgn * lengthWidth, heroPosition.y);
            return locusConfig;
        }
    }
}
