/*
 * Runs a single boss charge that ends with the boss destroying itself. Prepare faces the current
 * enemy, stops movement, plays the preparation track and fixes the start and target points. Once
 * the track's value has elapsed, Dash moves toward the fixed target for as long as the straight
 * distance takes at the configured speed. Suicide follows when that time runs out or when the dash
 * damages a target by contact; it spawns a BossAreaBullet at the boss position and calls suicide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SlingshotDash : StageCounter
    {
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Boss position at Prepare; together with _targetVec it sets the dash duration.
        /// </summary>
        private Vector3 _startVec;
        private Vector3 _targetVec;
        private string BossTrackSlingshotDashPrepare = "SlingshotDashPrepare";
        private string BossTrackSlingshotDash = "SlingshotDash";
        private string BossTrackSlingshotDashOver = "SlingshotDashOver";

        private SlingshotDashStatus _status;

        private SlingshotDashStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                this._currentDelay = 0f;
                Boss boss = this.unit as Boss;
                if (_status == SlingshotDashStatus.Prepare)
                {
                    Unit currentEnemy = boss.getCurrentEnemy();
                    boss.updateFaceToTarget(currentEnemy);
                    boss.removeLinearVelocity();
                    // The preparation wait equals the value setTrack returns for the prepare
                    // track.
                    this._delay = boss.setTrack(BossTrackSlingshotDashPrepare);
                    this._startVec = boss.damageCenter;
                    this._targetVec = currentEnemy.damageCenter;
                    startRotate(0.1f, _targetVec, this.unit);
                }
                else if (_status == SlingshotDashStatus.Dash)
                {
                    Unit currentEnemy = boss.getCurrentEnemy();
                    // Facing is refreshed toward the enemy, but the velocity still aims at the
                    // target fixed in Prepare.
                    boss.updateFaceToTarget(currentEnemy);
                    boss.track = BossTrackSlingshotDash;
                    float speed = DictionaryConvert.floatValue(_config, "speed");
                    boss.updateLinearVelocity(speed, _targetVec);
                    // Example: start and target 9 units apart at speed 3 give a 3 second dash
                    // before Suicide.
                    this._delay = FloatConvert.toDP(Vector3.Distance(_startVec, _targetVec)) / speed;
                }
                else if (_status == SlingshotDashStatus.Suicide)
                {
                    boss.track = BossTrackSlingshotDashOver;
                    Dictionary<string, Object> param = DictionaryConvert.copy(this._config);
                    // The area bullet gets a radius of 0.75 unless the config supplies one.
                    if (!param.ContainsKey("radius"))
                    {
                        param["radius"] = 0.75f;
                    }

                    param["skillId"] = this.skillId;
                    param["sourceUnit"] = this.unit;
                    param["point"] = this.unit.position;
                    this.unit.baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "BossAreaBullet", param);
                    (this.unit as Boss).suicide();
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            // Damage is Single from the start, so contact during the charge can call
            // triggerTargetDamageByContact.
            this._damageObject.damageType = DamageType.Single;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = this.unit as Boss;
            boss.presolveContactEnemyCount++;
            boss.addFixNextFunc("removeSkill", CommonDefine.Locus);
            boss.addFixNextFunc("removeSkill", CommonDefine.SuicideControl);
            this.status = SlingshotDashStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == SlingshotDashStatus.Prepare)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay)
                {
                    this.status = SlingshotDashStatus.Dash;
                }
            }
            else if (_status == SlingshotDashStatus.Dash)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay)
                {
                    this.status = SlingshotDashStatus.Suicide;
                }
            }
        }

        public override void stop()
        {
            Boss boss = this.unit as Boss;
            boss.removeLinearVelocity();
            // Stops the Animate-tagged action and puts the node rotation back to 0 after the
            // turning begun in Prepare.
            boss.node.stopActionByTag(CommonDefine.Animate);
            boss.node.rotation = 0f;
            base.stop();
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            // Contact damage ends the charge early. If the skill is already in Suicide the setter
            // ignores this, so the area bullet is created once.
            this.status = SlingshotDashStatus.Suicide;
        }
    }
}
