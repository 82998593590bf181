/*
 * Runs a hero's skin-weapon skill as a status machine. startWithUnit builds per-bullet configs and
 * a RoundObject from the hero's skill data, then enters Prepare. Each update first does the work
 * of the current phase and then checks for a transition: Attack moves to AttackOver once the round
 * reports it stopped, and Stay moves to Over once no bullet data remains. The RoundObject calls
 * back through RoundObjectDelegate to spawn HeroBulletData entries, which are updated each frame
 * until done. Entering Over sets the flag that isDone returns, and subclasses override the status
 * setter, update hooks and end checks to add their own phases.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// The base class alone never moves Prepare to Attack or AttackOver to Stay; a subclass's
    /// status setter has to take those steps, or the skill stays in that phase.
    /// </summary>
    public class HeroSkinWeapon : SkillInterval, RoundObjectDelegate
    {
        #region 属性
        /// <summary>
        /// Skill status dictionary from the hero's skin-weapon skill data, set in startSkinWeapon,
        /// so it is null until startWithUnit has run.
        /// </summary>
        protected Dictionary<string, object> _config;

        protected RoundObject _roundObject;
        protected ExtendList<HeroBulletData> _bulletDatas;//子弹数据
        
        protected Dictionary<string, object> _bulletConfigs; // [key-bulletKey]:[value-bulletConfig] 
        protected HeroSkinWeaponStatus _status;

        public bool isMaxLevel;
        public bool roundDidStop;

        /// <summary>
        /// Assigning the current value again returns early, so entering Attack starts the round
        /// once per change and the Over step runs once per change.
        /// </summary>
        protected virtual HeroSkinWeaponStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;

                if (_status == HeroSkinWeaponStatus.Attack)
                {
                    if (_roundObject != null)
                    {
                        _roundObject.start();
                    }
                }
                else if (_status == HeroSkinWeaponStatus.Stay)
                {

                }
                else if (_status == HeroSkinWeaponStatus.Over)
                {
                    // isDone returns this flag, so the skill finishes only when status reaches
                    // Over, either through the Stay check in update or through stop.
                    _normalOver = true;
                }
            }
        }
        #endregion 属性

        Dictionary<string, object> _bulletConfig;
        Dictionary<string, object> _numberConfig;
        Dictionary<string, object> _shootOffetConfig;
        protected bool _normalOver;
        /// <summary>
        /// Records whether DisableAttack has been sent, so disableHeroAttack and enableAttack each
        /// send their option once and always in pairs.
        /// </summary>
        bool _disableAttack;

        #region 生命周期

        // 初始化
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _bulletConfigs = new Dictionary<string, object>();
            _bulletDatas = new ExtendList<HeroBulletData>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // The ship stays disabled for the whole skill and is enabled again in stop.
            skillBox.updateSkillBoxOption(SkillBoxOption.DisableShip);

            // startSkinWeapon runs before useCurrentEnergy, so the energy level it reads to pick
            // the round is the one from before that call.
            startSkinWeapon();

            Hero hero = (Hero)this.unit;
            hero.data.useCurrentEnergy();

            // Setting Prepare last lets subclass status setters rely on _config, isMaxLevel and
            // _roundObject already being set.
            status = HeroSkinWeaponStatus.Prepare;

        }

        protected virtual void startSkinWeapon()
        {
            var hero = (Hero)unit;
            var skillData = hero.data.getSkillData(HeroSkillData.HeroSkillTypeSkinWeapon);
            _config = skillData.skillStatus;

            _bulletConfig = _config.dictionaryValue("bullet", null);

            if (_config.containsKey("numberLevel"))
            {
                var numberLevel = _config.intValue("numberLevel", 0);
                var numbers = _config.listValue("number", null);
                // Levels are 1-based and clamped into the list: with three entries, numberLevel 0
                // picks index 0, 2 picks index 1 and 5 picks index 2.
                _numberConfig = numbers.dictionaryValue(Mathf.Clamp(numberLevel - 1, 0, numbers.Count - 1));
            }
            else
            {
                _numberConfig = _config.dictionaryValue("number", null);
            }

            _shootOffetConfig = _config.dictionaryValue("shootOffset", null);

            foreach (string key in _bulletConfig.Keys)
            {
                var config = _bulletConfig[key].toDictionary().copy();
                // A bullet config's number and shootOffset values name entries in the number and
                // shootOffset tables; the named entry is written into the copied config under the
                // same key, and when stringValue returns null the field is left as it was.
                var numberKey = config.stringValue("number");
                var shootOffsetKey = config.stringValue("shootOffset");
                if (numberKey != null)
                {
                    config["number"] = _numberConfig[numberKey];
                }

                if (shootOffsetKey != null)
                {
                    config["shootOffset"] = _shootOffetConfig[shootOffsetKey];
                }
                _bulletConfigs[key] = config;
            }

            var energyLevel = hero.data.currentEnergyLevel;
            // isMaxLevel is true only when the current energy level equals the maximum; subclasses
            // read it in their status setters.
            isMaxLevel = (energyLevel == hero.data.maxEnergyLevel);
            var roundConfigs = _config.listValue("round", null);
            // Rounds are indexed by energy level minus one, so energy level 1 uses the first round
            // config.
            var roundConfig = roundConfigs[energyLevel - 1];
            _roundObject = new RoundObject(new Dictionary<string, object> { { "round", roundConfig } });
            _roundObject.listener = this;
        }

        public override void stop()
        {
            if (_roundObject != null)
            {
                // Clearing the listener detaches this weapon from further round callbacks before
                // it moves to Over.
                _roundObject.listener = null;
            }

            status = HeroSkinWeaponStatus.Over;

            skillBox.updateSkillBoxOption(SkillBoxOption.EnableShip);
            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);

            // Attack, Stay and AttackOver all keep updating the round and the bullet data, so
            // bullets already in flight can finish after the round has stopped.
            switch (_status)
            {
                case HeroSkinWeaponStatus.Prepare:
                    {
                        updatePrepare(dt);
                        break;
                    }
                case HeroSkinWeaponStatus.Attack:
                case HeroSkinWeaponStatus.Stay:
                case HeroSkinWeaponStatus.AttackOver:
                    {
                        updateAttack(dt);
                        break;
                    }
                case HeroSkinWeaponStatus.Over:
                    {
                        updateOver(dt);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Transitions are checked after the phase work, using the status as it stands after
            // that work; a change made here is handled by the first switch on the next frame.
            switch (_status)
            {
                case HeroSkinWeaponStatus.Attack:
                    {
                        if (checkAttackOver())
                        {
                            status = HeroSkinWeaponStatus.AttackOver;
                        }
                        break;
                    }
                case HeroSkinWeaponStatus.Stay:
                    {
                        if (checkForceOver())
                        {
                            status = HeroSkinWeaponStatus.Over;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

        }

        protected virtual void updatePrepare(float dt)
        {

        }

        protected virtual void updateAttack(float dt)
        {
            if (_roundObject != null)
            {
                _roundObject.update(dt);
            }

            var isRemove = false;
            // The loop iterates a snapshot so bulletData.update can change the list. Finished entries
            // are removed afterwards in one pass.
            foreach (HeroBulletData bulletData in _bulletDatas.ToArray)
            {
                bulletData.update(dt);
                if (bulletData.isDone())
                {
                    isRemove = true;
                }
            }

            if (isRemove)
            {
                _bulletDatas.RemoveAll(x => { return x.isDone(); });
            }

        }

        protected virtual void updateOver(float dt)
        {

        }


        #endregion 生命周期


        #region RoundObjectDelegate
        public virtual void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
        {
            var hero = (Hero)this.unit;
            // Each bullet key sent by the round is looked up in the resolved configs, and unknown
            // keys are skipped; each new bullet data reports to the hero's attack manager.
            foreach (string bulletKey in bulletObjs)
            {
                var bulletConfig = getBulletConfig(bulletKey);
                if (bulletConfig == null)
                {
                    continue;
                }
                var type = bulletConfig.stringValue("type");
                HeroBulletData bulletData = HeroBulletData.getBulletData(type);
                bulletData.listener = hero.attackManager;
                bulletData.loadConfig(bulletConfig);
                _bulletDatas.Add(bulletData);
            }
        }

        public void roundStop(RoundObject roundObject)
        {
            // Only sets the flag; the status change follows later in update through
            // checkAttackOver.
            roundDidStop = true;
        }

        public void roundNext(Dictionary<string, object> roundObj)
        {

        }
        #endregion RoundObjectDelegate

        public override bool isDone()
        {
            return _normalOver;
        }

        protected virtual Dictionary<string, object> getBulletConfig(string key)
        {
            return _bulletConfigs.dictionaryValue(key, null);
        }

        protected virtual bool checkAttackOver()
        {
            return roundDidStop;
        }

        protected virtual bool checkForceOver()
        {
            // Stay ends only after the round has stopped and every bullet data has finished and
            // been removed in updateAttack.
            return roundDidStop && _bulletDatas.Count == 0;
        }

        protected virtual void disableHeroAttack()
        {
            if (_disableAttack)
            {
                return;
            }
            skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack);
            _disableAttack = true;
        }

        protected virtual void enableAttack()
        {
            if (!_disableAttack)
            {
                return;
            }
            skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
            _disableAttack = false;
        }
    }
}
