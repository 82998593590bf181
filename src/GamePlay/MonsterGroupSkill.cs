/*
 * Runs a monster's configured group skill on the shared contact-damage flow and adds monster
 * behaviour: a pause switch for the monster's triggers, an optional target unit with stealth-aware
 * checks, facing and position helpers, and bullet spawning for round helpers. initialize reads the
 * config and builds optional round and path helpers. startWithUnit resolves the monster's other
 * config after the base start-up. stop detaches the helpers, clears the target and posts a
 * trigger-reset notice. Hero, monster and boss contacts go to the inherited damage handling.
 */
using UnityEngine;
using System.Collections.Generic;

using QuavoLin;

namespace GamePlay
{
    public class MonsterGroupSkill: DamageGroupSkill, PathObjectDelegate, RoundObjectDelegate
    {
        protected Dictionary<string, object> _otherConfig;
        protected string _otherConfigName;

        protected RoundObject _roundObject;
        protected PathObject _pathObject;

        /// <summary>
        /// Cleared in stop; checkTargetUnit and updateSourceUnitFaceToTarget read it.
        /// </summary>
        public Unit targetUnit;

        bool _pauseAllMonsterSkill;
       
        public MonsterGroupSkill()
        {
        }

        /// <summary>
        /// The setter acts only when the value changes and copies it into the monster's
        /// disableTrigger; it casts unit to Monster, so the skill must already run on a Monster.
        /// </summary>
        public bool pauseAllMonsterSkill { 
            get { 
                return _pauseAllMonsterSkill; 
            }
            set {
                if (_pauseAllMonsterSkill == value) {
                    return;
                }

                _pauseAllMonsterSkill = value;

                Monster monster = (Monster)unit;
                monster.disableTrigger = _pauseAllMonsterSkill;
            }
        }
            
        public bool ignoreStealth {
            get;
            private set;
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            // When true, checkTargetUnit treats the target as a Boss and asks getAssailable
            // instead of reading the assailable flag.
            ignoreStealth = DictionaryConvert.boolValue(parameters, "ignoreStealth");

            _otherConfigName = DictionaryConvert.stringValue(_config, "otherConfigName");

            if (DictionaryConvert.containsKey(parameters, "round")) {
                _roundObject = new RoundObject(parameters);
                _roundObject.listener = this;
            }

            if (DictionaryConvert.containsKey(parameters, "path")) {
                _pathObject = new PathObject(parameters);
                _pathObject.listener = this;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Loaded after base.startWithUnit, unlike the boss version, so it is still null during
            // the base start-up.
            if (_otherConfigName != null) {
                Monster monster = (Monster)this.unit;
                _otherConfig = ObjectConvert.toDictionary(monster.data.getOtherConfig(_otherConfigName));
            }

            if (_pathObject != null) {
                _pathObject.unit = unit;
            }
        }

        public override void stop()
        {
            if (_roundObject != null) {
                _roundObject.listener = null;
            }

            if (_pathObject != null) {
                _pathObject.unit = null;
                _pathObject.listener = null;
            }

            targetUnit = null;

            // Posts SkillResetTriggerNotification with this skill id from the unit, before
            // base.stop while unit is still set; skipped for id 0, GroupSkill's default when the
            // config has no id.
            if (skillId != 0) {
                noticeCenter.Post(MutableSkill.SkillResetTriggerNotification, unit, new Dictionary<string, object> {
                    {"skillId", skillId},
                });
            }

            base.stop();
        }

        // RoundObjectDelegate
        public virtual void roundCreateBullet(List<object> bulletObjs,
            RoundObject roundObject)
        {
            // Each element must be a string key present in the config's "bullet" dictionary; a
            // non-string element or a missing key throws. The bullet's "type" becomes the unit key
            // passed to createOtherBullet, which does nothing unless overridden.
            foreach (string bulletItemKey in bulletObjs) {
                // <skill type = "round">
                Dictionary<string, object> bulletsDict = ObjectConvert.toDictionary(
                    _config["bullet"]);

                // <skill type = "round">
                //   <bullet key = "bulletKey">
                Dictionary<string, object> bulletObj = ObjectConvert.toDictionary(
                    bulletsDict[bulletItemKey]);

                string unitKey = DictionaryConvert.stringValue(bulletObj, "type");

                // <skill type = "round">
                //   <bullet key = "bulletKey">
                //       <type></type>
                //   </bullet>
				createOtherBullet(bulletObj, unitKey);
            }
        }

        public virtual void roundStop(RoundObject roundObject)
        {}

        public virtual void roundNext(Dictionary<string, object> roundObj)
        {}

        // PathObjectDelegate
        public virtual void pathStart(Dictionary<string, object> pathObj)
        {}

        public virtual void pathStop()
        { }

        // contact 
        public override void presolveContactWithHero(Contact contact)
        {
            presolveContact(contact);
        }

        public override void presolveContactWithMonster(Contact contact)
        {
            presolveContact(contact);
        }

        public override void endContactWithHero(Contact contact)
        {
            endContact(contact);
        }

        public override void endContactWithMonster(Contact contact)
        {
            endContact(contact);
        }

        // boss contact
        public override void beginContactWithBoss(Contact contact)
        {
            beginContact(contact);
        }

        public override void presolveContactWithBoss(Contact contact)
        {
            presolveContact(contact);
        }

        public override void endContactWithBoss(Contact contact)
        {
            endContact(contact);
        }

        /// <summary>
        /// Returns false for no target or one that cannot be attacked; with ignoreStealth the
        /// target must be a Boss or the cast throws.
        /// </summary>
        public bool checkTargetUnit()
        {
            if (targetUnit == null) {
                return false;
            }

            if (ignoreStealth) {
                Boss boss = (Boss)targetUnit;
                if (!boss.getAssailable()) {
                    return false;
                }
            } else {
                if (!targetUnit.assailable) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Moves the body to the point and removes its linear velocity so that it does not keep
        /// drifting.
        /// </summary>
        public void updateSourceUnitPos(Vector3 targetVec)
        {
            Unit unit = this.unit;
            unit.setBodyPosition(targetVec);
            unit.removeLinearVelocity();
        }

        /// <summary>
        /// Faces the target with no dead zone; a missing or deleted target leaves the facing
        /// unchanged.
        /// </summary>
        protected virtual void updateSourceUnitFaceToTarget()
        {
            Unit targetUnit = this.targetUnit;
            if (targetUnit == null || targetUnit.waitingDelete) {
                return;
            }

            Vector3 targetVec = targetUnit.damageCenter;
            updateSourceUnitFace(targetVec, 0.0f);
        }

        public void updateSourceUnitFace(Vector3 targetVec)
        {
            updateSourceUnitFace(targetVec, 0.5f);
        }

        /// <summary>
        /// Flips facing only when the horizontal gap reaches turnLength. With turnLength 0.5 and
        /// the unit at x 2, a target at 2.3 changes nothing, one at 3 sets scaleX to 1 and one at 1
        /// sets it to -1. The one-argument overload uses 0.5.
        /// </summary>
        public void updateSourceUnitFace(Vector3 targetVec, float turnLength)
        {
            Unit unit = this.unit;
            Vector3 monsterVec = unit.damageCenter;
            if (Mathf.Abs(targetVec.x - monsterVec.x) >= turnLength) {
                if (targetVec.x > monsterVec.x) {
                    unit.updateScaleX(1.0f);
                } else if (targetVec.x < monsterVec.x) {
                    unit.updateScaleX(-1.0f);
                }
            }
        }

        // virtual methods
        public virtual void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
        }
    }
}
