/*
 * Turns a group skill's contact events into damage. Contacts are handed to a DamageObject, which
 * decides by damage type when a touched unit should be hit. It then calls back through
 * DamageObjectDelegate into triggerTargetDamageByContact. That method builds the hurt object,
 * applies it to the unit and posts an attack notice, limiting repeat notices for continuous
 * damage. The skill owns the DamageObject and NumberObject: startWithUnit wires their listeners,
 * update drives the damage ticks, and stop tears them down before the base stop.
 */
using QuavoLin;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class DamageGroupSkill : GroupSkill,NumberObjectDelegate, DamageObjectDelegate
    {
        /// <summary>
        /// Units that have already triggered an attack notice during this skill. Nothing here
        /// clears it, so under Continue or multiple damage each unit is announced once.
        /// </summary>
        private List<Unit> _sendNoticeUnits;
        private BulletOnePunchType onePunchType;

        protected UnitHurtSource _hurtSource;
        protected DamageObject _damageObject;
        protected BulletOnePunchType _onePunchType;
        protected NumberObject _numberObject;

        public DamageGroupSkill()
        {
        }

        public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _sendNoticeUnits = new List<Unit>();

            // Replaces the true set by GroupSkill.initialize, so isDone stays false until
            // something sets _normalOver.
            _normalOver = false;
            // Every hurt object built below carries this source.
            _hurtSource = UnitHurtSource.skill;
            _damageObject = new DamageObject();

            _numberObject = new NumberObject();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            _damageObject.listener = this;
            // Set after base.startWithUnit so that the damage object sees the unit the skill now
            // runs on.
            _damageObject.unit = this.unit;

            _numberObject.listener = this;
        }

        public override void update(float dt)
        {
            base.update(dt);

            _damageObject.update(dt);
        }

        public override void stop()
        {
            // Stopping the damage object first empties its tracked units and drops its listener,
            // so no damage callbacks arrive during the base stop.
            _damageObject.stop();

            _numberObject.listener = null;

            base.stop();
        }

        /// <summary>
        /// The raw "number" sub-dictionary of the config; whether it is present decides whether
        /// battle hurt objects get a number config.
        /// </summary>
        public virtual Dictionary<string, object> numberConfig
        {
            get {
                return DictionaryConvert.dictionaryValue(_config, "number");
            }
        }

        public virtual Dictionary<string, object> getNumberConfig()
        {
            return numberConfig;
        }

        // DamageObjectDelegate
        public virtual bool canUpdateDamage()
        {
            return true;
        }

        public virtual bool checkContact(Contact contact)
        {
            Unit unit = contact.otherUnit;
            return checkContactUnit(unit);
        }

        public virtual bool checkContactUnit(Unit unit)
        {
            // Default filter: only units whose assailable flag is set can be damaged.
            return unit.assailable;
        }

        public virtual void beginContactBySingle(Contact contact)
        {}

        public virtual void addDamageUnit(DamageUnitObject parameters)
        {
        }

        public virtual void removeDamageUnit(DamageUnitObject parameters)
        {
        }

        public virtual void triggerTargetDamage(Unit unit)
        {
            triggerTargetDamageByContact(unit, null);
        }

        public virtual void triggerTargetDamageByParameters(Unit unit, DamageUnitObject parameters)
        {
            Contact contact = null;
            if (parameters != null) {
                contact = parameters.cts;
            }

            triggerTargetDamageByContact(unit, contact);
        }

        /// <summary>
        /// There are two paths. Battle units, and bullets that depend on a source unit, get a
        /// BattleHurtObj with this skill's unit as attacker; any other unit gets a plain HurtObj. A
        /// bullet that can resist enemy bullets returns at once with neither damage nor notice.
        /// </summary>
        public virtual void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            BattleUnit attackUnit = null;
            BattleUnit beAttackUnit = null;

            bool target = unit is BattleUnit;
            bool pet = false;

            // Bullet-group units are taken to be Bullet; any other type in that group makes the
            // cast throw.
            if (unit.group == UnitGroup.Bullet) {
                Bullet bullet = (Bullet)unit;
                if (bullet.canResistEnemyBullet) {
                    return;
                }

                // A source-dependent bullet makes the bullet's sourceUnit the defender, while
                // hurtWithObj is still called on the bullet itself; if the bullet is also a
                // BattleUnit, the target branch wins.
                if (bullet.dependSource) {
                    pet = true;
                }
            }

            if (target || pet) {
                if (target) {
                    attackUnit = (BattleUnit)this.unit;
                    beAttackUnit = (BattleUnit)unit;
                } else if (pet) {
                    attackUnit = (BattleUnit)this.unit;
                    Bullet bullet = (Bullet)unit;
                    beAttackUnit = (BattleUnit)bullet.sourceUnit;
                }

                BattleHurtObj hurtObj = new BattleHurtObj(attackUnit, beAttackUnit, 0);
                hurtObj.source = _hurtSource;
                hurtObj.contact = contact;

                if (numberConfig != null) {
                    hurtObj.numberConfig = _numberObject.getNumberConfig();
                }

                // One-punch applies only to direct targets whose group matches _onePunchType, for
                // example a Hero target when _onePunchType is Hero.
                if (target) {
                    if ((unit.group == UnitGroup.Hero && _onePunchType == BulletOnePunchType.Hero) || 
                        (unit.group == UnitGroup.Boss && _onePunchType == BulletOnePunchType.Boss)) {
                        hurtObj.onePunch = true;
                    }
                }

                unit.hurtWithObj(hurtObj);
            } else {
                HurtObj attackObj = new HurtObj(unit, 0);
                attackObj.source = _hurtSource;
                attackObj.contact = contact;

                unit.hurtWithObj(attackObj);
            }

            // While _forceSendNotice is false, a unit hit again under Continue or multiple damage
            // posts no further notice, so three ticks of multiple damage on one hero yield a
            // single notice. Single and multipleSingle hits notify every time.
            bool sendNotice = true;

            if (!_forceSendNotice) {
                if (_sendNoticeUnits.Contains(unit)) {
                    if (_damageObject.damageType == DamageType.Continue || _damageObject.damageType == DamageType.multiple) {
                        sendNotice = false;
                    }
                } else {
                    _sendNoticeUnits.Add(unit);
                }
            }

            if (sendNotice) {
                UnitOnAttackObject sourceObj = new UnitOnAttackObject(this.unit, skillId);
                noticeCenter.Post(GamePlayNoticeDefine.UnitOnAttackNotification, unit, sourceObj, false);
            }
        }

        public virtual void updateMultipleTimes(float dt)
        {
        }

        /// <summary>
        /// All contact phases funnel through these three methods, so a subclass can route any unit
        /// group's contacts into the damage object.
        /// </summary>
        protected virtual void beginContact(Contact contact)
        {
            _damageObject.beginContact(contact);
        }

        protected virtual void presolveContact(Contact contact)
        {
            _damageObject.presolveContact(contact);
        }

        protected virtual void endContact(Contact contact)
        {
            _damageObject.endContact(contact);
        }

        public override void beginContactWithHero(Contact contact)
        {
            beginContact(contact);
        }

        public override void beginContactWithMonster(Contact contact)
        {
            beginContact(contact);
        }

        public override void beginContactWithShip(Contact contact)
        {
            beginContact(contact);
        }
    }
}
