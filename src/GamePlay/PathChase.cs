/*
 * Walks a Boss through the points of one configured path entry, timing each straight segment from
 * distance and speed and then padding the stop so the walk animation ends on a whole cycle.
 * startMove checks and prepares the entry, the status property starts each Move, Stay and Over
 * phase, and update drives them until stopMove or startMoveFail sets a Counter result, queues the
 * entry's skill if it has one and advances the path index. The index is saved per boss stage in
 * the unit's "PathIndexes" info by stop and reloaded by updateChaseParamsEveryTime. The check and
 * outcome steps are virtual hooks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class PathChase : StageChase
    {
        protected Dictionary<string, object> _pathObj;
        private int _pathIndex;
        private int _locationIndex;
        private float _delay;
        private float _currentDelay;
        private float _totalMoveDelay;
        private float _actualSpeed;
        protected bool _needRecomputeSpeed;
        private PathChaseStatus _status;
        private PathChaseStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                _currentDelay = 0.0f;
                Boss boss = (Boss)unit;
                if(_status == PathChaseStatus.Move)
                {
                    // Move heads for the point at _locationIndex and then moves the index on, so
                    // each Move covers one segment.
                    List<object> liArray = _pathObj.listValue("location");
                    Dictionary<string, object> locationObj = getLocationObject(liArray[_locationIndex]);
                    Vector3 vec = boss.getRoomLocationVec(locationObj, false);
                    float distance = Vector3.Distance(boss.bodyCenter, vec);
                    // The segment time is the converted distance over the speed, e.g. 6 at speed 3
                    // takes 2 seconds; with zero speed no velocity is set and the segment ends on
                    // the next update.
                    if (_actualSpeed.isZero())
                    {
                        _delay = 0.0f;
                    }
                    else
                    {
                        _delay = distance.toDP() / _actualSpeed;
                        boss.updateLinearVelocity(_actualSpeed, vec);
                    }
                    _locationIndex++;
                    boss.updateScaleXByLinearVelocity(0.5f);
                }
                else if(_status == PathChaseStatus.Stay)
                {
                    // With speed recomputation on, the stay is zero; otherwise it pads the time
                    // spent moving after the prepare part up to a whole number of walk cycles,
                    // e.g. 2.0 s with a 0.8 s cycle gets 0.4 s.
                    if (_needRecomputeSpeed)
                    {
                        _delay = 0.0f;
                    }
                    else
                    {
                        float prepareDuration = boss.getTrackAnimateDelay(getWalkPrepareTrack);
                        float walkDuration = boss.getTrackAnimateDelay(getWalkTrack);
                        _delay = Mathf.Ceil((_totalMoveDelay - prepareDuration) / walkDuration) * (walkDuration) - (_totalMoveDelay - prepareDuration);
                    }
                    boss.removeLinearVelocity();
                }
                else if(_status == PathChaseStatus.Over)
                {
                    _delay = boss.setTrack(getWalkOverTrack);
                }
            }
        }
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _needUpdateWalkInfo = false;
            // Speed recomputation is on unless the config sets recomputeSpeed to false.
            _needRecomputeSpeed = _config.boolValue("recomputeSpeed", true);
        }
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            startMove();
        }
        public override void update(float dt)
        {
            base.update(dt);
            // _totalMoveDelay sums the time of all segments for the stay padding; when a segment's
            // time is up the next point is started, or Stay once all points are used.
            if(_status == PathChaseStatus.Move)
            {
                _totalMoveDelay += dt;
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    List<object> liArray = _pathObj.listValue("location");
                    if (_locationIndex >= liArray.Count)
                    {
                        status = PathChaseStatus.Stay;
                    }
                    else
                    {
                        status = PathChaseStatus.Move;
                    }
                }
            }
            else if (_status == PathChaseStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = PathChaseStatus.Over;
                }
            }
            else if (_status == PathChaseStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    stopMove();
                }
            }
        }
        /// <summary>
        /// Saves the path index under the boss's stageString before the base stop.
        /// </summary>
        public override void stop()
        {
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            Boss boss = (Boss)unit;
            String stageString = boss.stageString;
            data[stageString] = _pathIndex;
            base.stop();
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            // The shared dictionary is created once and reused by later chases.
            if (data != null)
            {
                return;
            }
            unit.setOtherInfo("PathIndexes", new Dictionary<string, object>());
        }
        protected override void updateChaseParamsEveryTime()
        {
            base.updateChaseParamsEveryTime();
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            Boss boss = (Boss)unit;
            String stageString = boss.stageString;
            _pathIndex = data.intValue(stageString);
        }
        protected virtual void startMove()
        {
            if (_normalOver)
            {
                return;
            }
            bool canStartMove = checkStartMove();
            if (canStartMove)
            {
                startMoveSucc();
            }
            else
            {
                startMoveFail();
            }
        }
        protected virtual bool checkStartMove()
        {
            List<object> pathArray = _config.listValue("path");
            // Selecting by modulo keeps a saved index in range; all per-entry counters are reset
            // before any early return.
            _pathObj = pathArray[_pathIndex % pathArray.Count].toDictionary();
            _locationIndex = 0;
            _currentDelay = 0.0f;
            _delay = 0.0f;
            _totalMoveDelay = 0.0f;
            List<object> liArray = _pathObj.listValue("location");
            // An entry with no points, or whose points add up to less than getCheckDistance (0.1
            // here) measured from the current body center, is treated as a failed start.
            if (liArray.Count == 0)
            {
                return false;
            }
            Boss boss = (Boss)unit;
            float totalDistance = 0.0f;
            Vector3 lastVec = boss.bodyCenter;
            foreach (var l in liArray)
            {
                Vector3 vec = boss.getRoomLocationVec(getLocationObject(l), false);
                totalDistance += Vector3.Distance(lastVec, vec);
                lastVec = vec;
            }
            if (totalDistance < getCheckDistance())
            {
                return false;
            }
            float speed = _pathObj.floatValue("speed", _speed);
            _actualSpeed = speed;
            // Recomputation adjusts the speed so that prepare plus whole walk cycles covers the
            // path: distance 10, speed 4, prepare 0.5 and cycle 0.8 give 2.0 rounded up to 2.4, a
            // total of 2.9 s and a speed of about 3.45.
            if (_needRecomputeSpeed)
            {
                var prepareDuration = boss.getTrackAnimateDelay(getWalkPrepareTrack);
                var walkDuration = boss.getTrackAnimateDelay(getWalkTrack);
                _actualSpeed = 0.0f;
                float temp_0 = totalDistance / speed - prepareDuration;
                temp_0 = Mathf.Ceil(temp_0 / walkDuration) * walkDuration + prepareDuration;
                // A zero total time leaves _actualSpeed at 0, which makes each Move segment end
                // immediately.
                if (!temp_0.isZero())
                {
                    _actualSpeed = totalDistance / temp_0;
                }
            }

            return true;
        }
        protected virtual void startMoveSucc()
        {
            updateWalkInfo();
            status = PathChaseStatus.Move;
        }
        /// <summary>
        /// A failed start still queues the entry's skill, ends with a Counter result and moves to
        /// the next entry, so a path that is too short is skipped.
        /// </summary>
        protected virtual void startMoveFail()
        {
            Boss boss = (Boss)unit;
            String skillName = _pathObj.stringValue("skill");
            if (skillName != null)
            {
                boss.counterMgr.setNextSkill(skillName, boss.stageString);
            }
            overType = BossChaseOverType.Counter;
            updatePathIndex();
        }
        /// <summary>
        /// checkStopMove always passes here, so stopMoveSucc runs unless a subclass overrides the
        /// check.
        /// </summary>
        protected virtual void stopMove()
        {
            bool canStartMove = checkStopMove();
            if (canStartMove)
            {
                stopMoveSucc();
            }
            else
            {
                stopMoveFail();
            }
        }
        protected virtual bool checkStopMove()
        {
            return true;
        }
        protected virtual void stopMoveSucc()
        {
            Boss boss = (Boss)unit;
            String skillName = _pathObj.stringValue("skill");
            if (skillName != null)
            {
                boss.counterMgr.setNextSkill(skillName, boss.stageString);
            }
            overType = BossChaseOverType.Counter;
            updatePathIndex();
        }
        protected virtual void stopMoveFail()
        {

        }
        protected virtual float getCheckDistance()
        {
            return 0.1f;
        }
        protected virtual void updatePathIndex()
        {
            _pathIndex++;
            List<object> template_0 = _config.listValue("path");
            if (_pathIndex >= template_0.Count)
            {
                _pathIndex = 0;
            }
        }
    }
}
