/*
 * Runs a boss dash attack in which a RoundObject triggers repeated charges at the current enemy.
 * The round calls roundCreateBullet, which stores the dash bullet config. It then moves the state
 * machine straight to Dash1Prepare for the first dash, or to Dash1Reset for later dashes, which
 * move the boss first. The status setter carries out each state's entry actions and may chain into
 * further states within one assignment. update advances the timed states and watches the leave box
 * to end a dash. roundStop only sets _roundOver, so the skill finishes when the current dash
 * stops, not at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SlimeSplitDash : StageCounter
    {
        private float _currentDelay;
        private float _delay;
        private Vector3 _targetVec;
        /// <summary>
        /// Bullet entry for the dash being run. createBullets sets it before any dash state is
        /// entered, and the dash methods read "speed", "stayTime" and "delayTime" from it.
        /// </summary>
        private Dictionary<string, Object> _dashConfig;
        /// <summary>
        /// Set by roundStop and checked only when a dash stops, where it turns Dash1Over into Over.
        /// </summary>
        private bool _roundOver;
        /// <summary>
        /// True when a dash begins outside the leave box. update then waits for the boss to enter
        /// before it treats the next exit as the end of the dash.
        /// </summary>
        private bool _dashOutside;

        private SlimeSplitDashStatus _status;

        private SlimeSplitDashStatus status
        {
            get { return _status; }
            set
            {
                // Assigning the current state again is ignored, so entry actions such as the
                // contact counter change run once per transition.
                if (_status == value)
                {
                    return;
                }

                _status = value;
                // Every transition restarts the timer that update compares against _delay.
                this._currentDelay = 0f;

                Boss boss = this.unit as Boss;
                if (_status == SlimeSplitDashStatus.Prepare)
                {
                    // Paired with the decrement made on entering Over.
                    boss.presolveContactEnemyCount++;
                    this._roundObject.start();
                }
                else if (_status == SlimeSplitDashStatus.Dash1Prepare)
                {
                    this.startSplitDash(this._dashConfig);
                }
                else if (_status == SlimeSplitDashStatus.Dash1)
                {
                    this.staySplitDash(this._dashConfig);
                }
                else if (_status == SlimeSplitDashStatus.Dash1Over)
                {
                    this.stopSplitDash(this._dashConfig);
                }
                else if (_status == SlimeSplitDashStatus.Dash1Reset)
                {
                    // Later dashes start from the location found by getNextDashLocation, not from
                    // where the previous dash ended.
                    _targetVec = this.unit.getRoomLocationVec(this.getNextDashLocation(), false);
                    // A target inside the leave box is approached from outside spaceBox. The boss
                    // is placed half a body width past the left or right edge, on the side of
                    // spaceCenter where the target lies, and then walks in. Example: spaceBox x 0,
                    // width 10, body width 2, spaceCenter x 5 and target x 7 give a start x of 11.
                    if (this.unit.leaveBox.Contains(_targetVec))
                    {
                        BattleData battleData = this.unit.baseNode.baseData as BattleData;
                        Rect spaceBox = battleData.spaceBox;
                        Vector3 spaceCenter = battleData.spaceCenter;
                        Vector2 bodySize = this.unit.getBodyCollisionSize();
                        Vector3 pointVec;
                        if (spaceCenter.x < _targetVec.x)
                        {
                            pointVec = new Vector3(spaceBox.x + spaceBox.width + bodySize.x / 2, _targetVec.y);
                        }
                        else
                        {
                            pointVec = new Vector3(spaceBox.x - bodySize.x / 2, _targetVec.y);
                        }

                        boss.setBodyPosition(pointVec);
                        this.status = SlimeSplitDashStatus.Dash1Move;
                        return;
                    }

                    // A target outside the leave box needs no walk-in. Dash1Stay then chains
                    // straight into Dash1Prepare within this same assignment.
                    boss.setBodyPosition(_targetVec);
                    this.status = SlimeSplitDashStatus.Dash1Stay;
                }
                else if (_status == SlimeSplitDashStatus.Dash1Move)
                {
                    boss.track = SlimeSecondStage.BossTrackSlimeSecondStageSmallAtkPrepare;
                    float speed = DictionaryConvert.floatValue(_dashConfig, "speed", 0f);
                    boss.updateLinearVelocity(speed, _targetVec);
                    boss.updateFaceToTargetVec(_targetVec);
                    // Walk time is distance over speed, e.g. 6 units at speed 3 gives 2 seconds,
                    // after which update switches to Dash1Stay.
                    _delay = FloatConvert.toDP(Vector3.Distance(boss.bodyCenter, _targetVec)) / speed;
                }
                else if (_status == SlimeSplitDashStatus.Dash1Stay)
                {
                    // Clears the walk-in velocity before the dash preparation starts.
                    boss.removeLinearVelocity();
                    this.status = SlimeSplitDashStatus.Dash1Prepare;
                }
                else if (_status == SlimeSplitDashStatus.Over)
                {
                    boss.removeLinearVelocity();
                    // Undoes the increment made on entering Prepare.
                    boss.presolveContactEnemyCount--;
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Entering Prepare raises the contact counter and starts the round; the dash itself
            // waits for the round's first dash bullet.
            this.status = SlimeSplitDashStatus.Prepare;
        }

        public override void stop()
        {
            // Entering Over removes velocity and lowers the contact counter before the base class
            // stops. If the skill is already in Over, the setter ignores this.
            this.status = SlimeSplitDashStatus.Over;
            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);
            // The round is updated every frame in every state, so bullets can arrive while a dash
            // is still running.
            this._roundObject.update(dt);

            Boss boss = this.unit as Boss;
            if (_status == SlimeSplitDashStatus.Dash1Move)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay)
                {
                    this.status = SlimeSplitDashStatus.Dash1Stay;
                }
            }
            else if (_status == SlimeSplitDashStatus.Dash1Prepare)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this._delay)
                {
                    this.status = SlimeSplitDashStatus.Dash1;
                }
            }
            else if (_status == SlimeSplitDashStatus.Dash1)
            {
                // Dash1 has no timer; it ends only when the boss leaves the leave box after having
                // been inside it.
                if (!_dashOutside)
                {
                    if (!boss.checkInsideLeaveBox(this.unit.leaveBox))
                    {
                        this.status = SlimeSplitDashStatus.Dash1Over;
                    }
                }
                else if (boss.checkInsideLeaveBox(this.unit.leaveBox))
                {
                    _dashOutside = false;
                }
            }
        }

        private void startSplitDash(Dictionary<string, object> config)
        {
            Boss boss = this.unit as Boss;
            boss.removeLinearVelocity();
            // The wait before the dash is the longer of "stayTime" and the value setTrack returns
            // for the preparation track, e.g. 0.5 and 0.8 give 0.8.
            float delay = boss.setTrack(SlimeSecondStage.BossTrackSlimeSecondStageSmallAtkPrepare);
            this._delay = Mathf.Max(DictionaryConvert.floatValue(config, "stayTime", 0f), delay);
            // Damage stays off while preparing and is switched on only when the dash moves.
            this._damageObject.damageType = DamageType.None;
            boss.status = BossStatus.Normal;
        }

        private void staySplitDash(Dictionary<string, object> config)
        {
            Boss boss = this.unit as Boss;
            // Records whether the dash starts outside the leave box, as it can after a reposition
            // placed the boss beyond the edge.
            this._dashOutside = !boss.checkInsideLeaveBox(this.unit.leaveBox);
            Unit currentEnemy = boss.getCurrentEnemy();
            boss.updateFaceToTarget(currentEnemy);
            // The target is taken once, when the dash starts; the velocity is not re-aimed during
            // Dash1.
            this._targetVec = currentEnemy.damageCenter;
            startRotate(0.1f, _targetVec, this.unit);
            boss.track = SlimeSecondStage.BossTrackSlimeSecondStageSmallAtk;
            float speed = DictionaryConvert.floatValue(config, "speed", 0f);
            boss.updateLinearVelocity(speed, _targetVec);
            this._damageObject.damageType = DamageType.Single;
            boss.status = BossStatus.Hit;
        }

        private void stopSplitDash(Dictionary<string, object> config)
        {
            Boss boss = this.unit as Boss;
            float delay = boss.setTrack(SlimeSecondStage.BossTrackSlimeSecondStageSmallAtkOver);
            // Like the preparation wait, this is the larger of "delayTime" and the over track's
            // value.
            this._delay = Mathf.Max(DictionaryConvert.floatValue(config, "delayTime", 0f), delay);
            boss.removeLinearVelocity();
            this._damageObject.damageType = DamageType.None;
            boss.status = BossStatus.Normal;
            // Once the round has stopped, the dash that just ended is the last one and the skill
            // is flagged finished.
            if (this._roundOver)
            {
                this.status = SlimeSplitDashStatus.Over;
                this._normalOver = true;
            }
        }

        public override void roundCreateBullet(List<Object> bulletObjs, RoundObject roundObject)
        {
            this.createBullets(bulletObjs);
        }

        public override void roundStop(RoundObject roundObject)
        {
            this._roundOver = true;
        }

        private void createBullets(List<Object> bulletObjs)
        {
            // Each entry is a bullet id looked up in the config's "bullet" table. Only the first
            // dash-type entry in the list is acted on.
            foreach (string bulletObjId in bulletObjs)
            {
                Dictionary<string, Object> bulletObj = DictionaryConvert.dictionaryValue<string, Object>(DictionaryConvert.dictionaryValue(this._config, "bullet"), bulletObjId);
                string type = DictionaryConvert.stringValue(bulletObj, "type");
                if (type == SlimeSecondStage.SlimeSecondStageTypeDash)
                {
                    this._dashConfig = bulletObj;

                    // The dash count is read from the unit and written back to it after the state
                    // change. Zero selects the first-dash path, which skips repositioning.
                    int dashCount = this.unit.getIntFromOtherInfo(SlimeSecondStage.SlimeSecondStageDashCount);
                    if (dashCount == 0)
                    {
                        this.status = SlimeSplitDashStatus.Dash1Prepare;
                    }
                    else
                    {
                        this.status = SlimeSplitDashStatus.Dash1Reset;
                    }

                    this.unit.setOtherInfo(SlimeSecondStage.SlimeSecondStageDashCount, dashCount + 1);

                    break;
                }
            }
        }

        /// <summary>
        /// Finds the next dash location by scanning rounds from the current round index for the
        /// first round that holds a dash bullet, and returns that bullet's "location". It falls
        /// back to entry 2 of the config "location" list when that bullet has no location or no
        /// such round remains.
        /// </summary>
        private Dictionary<string, Object> getNextDashLocation()
        {
            int index = this._roundObject.roundIndex;
            List<Object> rounds = DictionaryConvert.listValue(this._config, "round");
            for (int i = index; i < rounds.Count; i++)
            {
                Dictionary<string, Object> round = ObjectConvert.toDictionary(rounds[i]);
                List<Object> bulletObjIds = DictionaryConvert.listValue(round, "bullet");
                foreach (string bulletObjId in bulletObjIds)
                {
                    Dictionary<string, Object> bulletObj = DictionaryConvert.dictionaryValue<string, Object>(DictionaryConvert.dictionaryValue(this._config, "bullet"), bulletObjId);
                    string type = DictionaryConvert.stringValue(bulletObj, "type");
                    if (type == SlimeSecondStage.SlimeSecondStageTypeDash)
                    {
                        Dictionary<string, Object> location = DictionaryConvert.dictionaryValue(bulletObj, "location");
                        return location ?? ListConvert.dictionaryValue(DictionaryConvert.listValue(this._config, "location"), 2);
                    }
                }
            }

            return ListConvert.dictionaryValue(DictionaryConvert.listValue(this._config, "location"), 2);
        }
    }
}
