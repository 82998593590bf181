/*
 * Makes a boss dash off the field, damaging each enemy it touches once, and then removes the boss.
 * startWithUnit increments the boss's presolve contact count, removes its Locus and SuicideControl
 * follow-up skills and enters Prepare. Prepare faces the current enemy, stops movement, plays the
 * prepare track and picks a target. After that track, Dash sets the dash track and the velocity.
 * Each update in Dash damages newly contacted units and ends the skill with suicide once the
 * damage center leaves the leave box. stop clears the velocity and the rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class LeaveDash : StageCounter
    {
        private static String BossTrackLeaveDashPrepare = "LeaveDashPrepare";
        private static String BossTrackLeaveDash = "LeaveDash";

        private float _currentDelay;
        private float _delay;

        private Vector3 _startVec;
        private Vector3 _targetVec;
        /// <summary>
        /// Used only when config has "angle"; otherwise the dash heads for the enemy's damage
        /// center captured in Prepare.
        /// </summary>
        private float _targetRadian;

        /// <summary>
        /// Units already hit during this dash, so each one takes damage at most once.
        /// </summary>
        private List<Unit> _attackUnits;

        private LeaveDashStatus _status;
        private LeaveDashStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                _currentDelay = 0;
                Boss boss = (Boss)unit;
                if (_status == LeaveDashStatus.Prepare)
                {
                    Unit u = boss.getCurrentEnemy();
                    boss.updateFaceToTarget(u);
                    boss.removeLinearVelocity();
                    _delay = boss.setTrack(BossTrackLeaveDashPrepare);
                    _startVec = boss.damageCenter;
                    _targetVec = u.damageCenter;
                    object angle;
                    // With "angle", the target becomes a point 5 units from the start in that
                    // direction. That point is used for the rotation, and the dash velocity uses
                    // the radian.
                    if (_config.TryGetValue("angle", out angle)){
                        float ia = ObjectConvert.toFloat(angle);
                        _targetRadian = boss.getRadianByStraightUp(ia);
                        _targetVec = _startVec + _targetRadian.toV3() * 5;
                    }
                    // A short 0.1 s rotation toward the target.
                    startRotate(0.1f, _targetVec, unit);
                }
                else if (_status == LeaveDashStatus.Dash)
                {
                    boss.track = BossTrackLeaveDash;
                    float speed = DictionaryConvert.floatValue(_config, "speed");
                    //计算速度
                    boss.updateLinearVelocity(speed, _targetVec);
                    if(_config.ContainsKey("angle"))
                        boss.updateLinearVelocity(speed, _targetRadian);
                    else
                        boss.updateLinearVelocity(speed, _targetVec);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _attackUnits = new List<Unit>();

            // Contact deals no damage by itself; update damages each collected unit once.
            _damageObject.damageType = DamageType.Continue;
            _damageObject.triggerDamageWhenContact = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            //阻止移动归位
            Boss boss = (Boss)this.unit;
            boss.presolveContactEnemyCount++;
            boss.removeFixNextFuncSkill(CommonDefine.Locus);
            //死亡拖动
            boss.removeFixNextFuncSkill(CommonDefine.SuicideControl);

            status = LeaveDashStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if(_status == LeaveDashStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    status = LeaveDashStatus.Dash;
            }
            else if (_status == LeaveDashStatus.Dash)
            {
                foreach (DamageUnitObject obj in _damageObject.damageUnits.ToArray)
                {
                    Unit u = obj.unit;
                    if (_attackUnits.Contains(u))
                        continue;
                    // Units that are not assailable are skipped without being recorded, so they
                    // can still be hit on a later update.
                    if (u.assailable)
                    {
                        triggerTargetDamage(u);
                        _attackUnits.Add(u);
                    }
                }
                Vector3 vec = unit.damageCenter;
                // The dash ends only when the damage center is outside leaveBox.
                if (!unit.leaveBox.Contains(vec))
                {
                    ((Boss)unit).suicide();
                    _normalOver = true;
                }
            }
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            boss.removeLinearVelocity();
            // Stops the node actions tagged Animate and puts the rotation back to 0.
            unit.node.stopActionByTag(CommonDefine.Animate);
            unit.node.rotation = 0;
            
            base.stop();
        }

        /// <summary>
        /// Each presolve contact is routed through beginContact.
        /// </summary>
        protected override void presolveContact(Contact contact)
        {
            beginContact(contact);
        }
    }
}
