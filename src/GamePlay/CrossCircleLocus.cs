/*
 * Moves a Boss unit along a figure-eight route around a shared center: it arcs in from an entry
 * offset, loops through two circles that cross at the center until a count is met, then arcs out
 * to an exit offset. Each frame, update calls getCurrentVecByDelay, which advances the distance in
 * the current path segment, carries overshoot into the next segment and returns the position;
 * update then maps the segment to a status. Status drives loop speed and a prepare, attack and
 * over cycle, and each real status change resets _currentDelay and is reported to the listener.
 * stop saves progress into the unit's other info and startWithUnit reads it back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class CrossCircleLocus : Locus
    {
        /// <summary>
        /// When true, the loops end after _count attack cycles counted in _currentCount; when
        /// false, they end after _count completed figure-eight loops counted in
        /// _currentCircleCount.
        /// </summary>
        private bool _needCounter;

        private float _currentSpeed;
        private float _currentDelay;
        /// <summary>
        /// Distance travelled within the current path segment only; on each segment change the
        /// finished segment's length is subtracted, so overshoot carries into the next segment.
        /// </summary>
        private float _currentDistance;
        private int _currentCount;
        private int _currentCircleCount;
        /// <summary>
        /// Center the route is currently built around; it eases toward _circleCenter each frame,
        /// and every entry, exit and loop point is computed from it.
        /// </summary>
        private Vector3 _currentCenter;
        
        private CrossCirclePath _currentPath;

        // config
        private int _count;
        /// <summary>
        /// _inVec, _outVec, _circleIn and _circleOut are offsets added to _currentCenter, not
        /// absolute positions.
        /// </summary>
        private Vector3 _inVec;
        private Vector3 _outVec;
        private Vector3 _circleCenter;
        private Vector3 _circleIn;
        private Vector3 _circleOut;
        private float _centerSpeed;
        private float _circleSpeed;
        private float _attackSpeed;
        private float _prepareTime;

        /// <summary>
        /// On only when the stage's statusMoveCount entry is above zero; _moveCount then caps how
        /// many attack cycles the chase keeps asking the listener for.
        /// </summary>
        private bool _checkMoveCount;
        private List<object> _moveCountConfig;
        private float _moveCount;

        /// <summary>
        /// Cached null check, kept in step with the listener by its property setter.
        /// </summary>
        private bool crossCircleListenerExist;
        private CrossCircleLocusProtocol _crossCircleListener;
        private CrossCircleLocusProtocol crossCircleListener
        {
            set
            {
                _crossCircleListener = value;
                crossCircleListenerExist = _crossCircleListener != null;
            }
            get
            {
                return _crossCircleListener;
            }
        }

        private CrossCircleLocusStatus _status;

        public CrossCircleLocusStatus status
        {
            set
            {
                // Assigning the current status again is a no-op, so update can assign the
                // segment's status every frame without resetting the delay or repeating the
                // notification.
                if (_status == value)
                {
                    return;
                }
                // A real change restarts the delay, which AttackPrepare and AttackOver count up
                // from zero and getCurrentCircleSpeed uses for its speed ramps.
                _currentDelay = 0;
                _status = value;
                if (crossCircleListenerExist)
                {
                    crossCircleListener.crossCircleLocusUpdateStatus(_status);
                }
            }
            get
            {
                return _status;
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            object delegateObject;
            // The listener is read again in updateParams, since resetElapsed replaces _config.
            if (_config.TryGetValue("delegate", out delegateObject))
            {
                crossCircleListener = delegateObject as CrossCircleLocusProtocol;
            }
            else
            {
                crossCircleListener = null;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            // updateParams must run before the saved state is read, because _speed and
            // _circleCenter used just below come from it.
            updateParams();

            _currentSpeed = _speed;
            _currentCenter = _circleCenter;
            // Values stored under these keys by stop override the defaults, so a locus restarted
            // on the same unit resumes the same center, segment, distance and delay.
            var centerInfo = this.unit.getOtherInfo("crossCircleLocusCurrentCenter");
            if (centerInfo != null)
            {
                _currentCenter = centerInfo.toVector3(default(Vector3));
            }

            _currentPath = CrossCirclePath.In;
            var pathInfo = this.unit.getOtherInfo("crossCircleLocusCurrentPath");
            if (pathInfo != null)
            {
                _currentPath = (CrossCirclePath)pathInfo.toInt(0);
            }

            _currentDistance = this.unit.getFloatFromOtherInfo("crossCircleLocusCurrentDistance");
            _currentDelay = this.unit.getFloatFromOtherInfo("crossCircleLocusCurrentDelay");

            CrossCircleLocusStatus currentStatus = (CrossCircleLocusStatus)this.unit.getIntFromOtherInfo("crossCircleLocusStatus");
            // A stored 0 is read as no saved status, and the route starts in Prepare.
            if (currentStatus == 0)
            {
                currentStatus = CrossCircleLocusStatus.Prepare;
            }
            status = currentStatus;
        }

        /// <summary>
        /// Reads the move-count cap for a 1-based stage from the statusMoveCount list, so stage 2
        /// reads element 1. A missing list, an index past the end or a null entry returns early and
        /// leaves _moveCount and _checkMoveCount as they were.
        /// </summary>
        private void updateMoveCountOption(int stage)
        {
            if (_moveCountConfig == null) return;
            int currentIndex = stage - 1;
            if (currentIndex >= _moveCountConfig.Count) return;
            
            object cfgObject = _moveCountConfig[currentIndex];
            if (cfgObject == null) return;

            _moveCount = cfgObject.toInt(0);
            _checkMoveCount = _moveCount > 0;
        }

        private void updateParams()
        {
            _needCounter = _config.boolValue("needCounter", false);
            object delegateObject;
            if (_config.TryGetValue("delegate", out delegateObject))
            {
                crossCircleListener = delegateObject as CrossCircleLocusProtocol;
            }
            else
            {
                crossCircleListener = null;
            }
            
            // The hard cast requires the moving unit to be a Boss; any other unit throws
            // InvalidCastException here.
            Boss boss = (Boss)unit;

            _speed = _config.floatValue("moveSpeed").toMP();
            _count = _config.intValue("count");

            _circleCenter = boss.getRoomLocationVec(_config.dictionaryValue("circle").dictionaryValue("center"), false);
            _inVec = boss.getRoomLocationVec(_config.dictionaryValue("enter"), false);
            _outVec = boss.getRoomLocationVec(_config.dictionaryValue("exit"), false);
            _circleIn = boss.getRoomLocationVec(_config.dictionaryValue("circle").dictionaryValue("enter"), false);
            _circleOut = boss.getRoomLocationVec(_config.dictionaryValue("circle").dictionaryValue("exit"), false);
            _centerSpeed = _config.floatValue("centerSpeed").toMP();
            _circleSpeed = _config.floatValue("circleSpeed").toMP();
            _attackSpeed = _config.floatValue("attackSpeed").toMP();
            // A zero prepare time is replaced by 1 so the divisions by _prepareTime in
            // getCurrentCircleSpeed have a nonzero divisor.
            _prepareTime = _config.floatValue("prepareTime", 1f);
            if (_prepareTime.isZero())
            {
                _prepareTime = 1;
            }

            object moveCount;
            _moveCountConfig = null;
            if (unit.config.TryGetValue("statusMoveCount", out moveCount))
            {
                _moveCountConfig = moveCount.toList(null);
            }
            updateMoveCountOption(boss.stage);
        }

        public override void stop()
        {
            // The listener is dropped first; the values saved below are the ones startWithUnit
            // reads back.
            crossCircleListener = null;
            unit.setOtherInfo("crossCircleLocusCurrentCenter", _currentCenter);

            unit.setOtherInfo("crossCircleLocusCurrentPath", _currentPath);
            unit.setOtherInfo("crossCircleLocusCurrentDistance", _currentDistance);
            unit.setOtherInfo("crossCircleLocusCurrentDelay", _currentDelay);
            unit.setOtherInfo("crossCircleLocusStatus", status);
            base.stop();
        }

        public override void resetElapsed(Dictionary<string, object> parameters)
        {
            // Replaces the whole config and rereads every parameter, then ends a running Attack;
            // this is the only place attackOver is called, so Attack turns into AttackOver only
            // through here.
            _config = parameters;
            updateParams();

            attackOver();
        }

        public override void update(float dt)
        {
            base.update(dt);

            // _currentPath is passed by ref and may move several segments forward in one call.
            var nextVec = getCurrentVecByDelay(dt, ref _currentPath);

            unit.setBodyPosition(nextVec);
            // getCurrentVecByDelay returns _outVec itself when the Out segment is finished, which
            // is how the end of the route is detected; Vector3 == compares approximately.
            if (nextVec == _outVec)
            {
                if (crossCircleListenerExist)
                {
                    crossCircleListener.arriveTarget(this);
                }
            }
            else
            {
                // Each path segment maps to a status; inside the two loops the status becomes
                // Chase unless an attack cycle is underway, so the loop segments do not interrupt
                // an attack.
                if (_currentPath == CrossCirclePath.In)
                {
                    status = CrossCircleLocusStatus.Prepare;
                }
                else if (_currentPath == CrossCirclePath.DecelerateIn)
                {
                    status = CrossCircleLocusStatus.DecelerateIn;
                }
                else if (_currentPath == CrossCirclePath.AccelerateOut)
                {
                    status = CrossCircleLocusStatus.AccelerateOut;
                }
                else if (_currentPath == CrossCirclePath.Out)
                {
                    status = CrossCircleLocusStatus.Leave;
                }
                else if (status != CrossCircleLocusStatus.AttackPrepare && 
                    status != CrossCircleLocusStatus.AttackOver && 
                    status != CrossCircleLocusStatus.Attack)
                {
                    status = CrossCircleLocusStatus.Chase;
                }
                
                // In counter mode, while attack cycles remain and the stage cap, if set, is not
                // yet reached, the listener is handed every chase frame's dt.
                if (_status == CrossCircleLocusStatus.Chase)
                {
                    if (_needCounter)
                    {
                        if (_currentCount < _count)
                        {
                            if (!_checkMoveCount || _currentCount < _moveCount)
                            {
                                if (crossCircleListenerExist)
                                {
                                    crossCircleListener.crossCircleLocusUpdateChase(dt);
                                }
                            }
                        }
                    }
                }
                else if (_status == CrossCircleLocusStatus.AttackPrepare)
                {
                    // The delay starts at zero because the status setter reset it on entering
                    // AttackPrepare; after _prepareTime the attack begins.
                    _currentDelay += dt;
                    if (_currentDelay >= _prepareTime)
                    {
                        status = CrossCircleLocusStatus.Attack;
                    }
                }
                else if (_status == CrossCircleLocusStatus.AttackOver)
                {
                    _currentDelay += dt;
                    if (_currentDelay >= _prepareTime)
                    {
                        // A finished attack cycle counts toward checkCircleOver in counter mode;
                        // the listener hears of the new count only while it stays under the stage
                        // cap.
                        _currentCount++;
                        if (_checkMoveCount && _currentCount < _moveCount)
                        {
                            if (crossCircleListenerExist)
                            {
                                crossCircleListener.crossCircleLocusUpdateCount();
                            }
                        }
                        status = CrossCircleLocusStatus.Chase;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the wind-up only from Chase; in any other status the call is ignored.
        /// </summary>
        public void attackPrepare()
        {
            if (_status == CrossCircleLocusStatus.Chase)
            {
                status = CrossCircleLocusStatus.AttackPrepare;
            } 
        }

        private void attackOver()
        {
            if (_status == CrossCircleLocusStatus.Attack)
            {
                status = CrossCircleLocusStatus.AttackOver;
            }
        }

        private bool checkCircleOver()
        {
            if (_needCounter)
            {
                return _currentCount >= _count;
            }
            return _currentCircleCount >= _count;
        }

        /// <summary>
        /// Sets whichever counter is active to _count, so the next time InCircle completes the
        /// route goes to AccelerateOut instead of looping again.
        /// </summary>
        public void forceCircleOver()
        {
            if (_needCounter)
            {
                _currentCount = _count;
            }
            else
            {
                _currentCircleCount = _count;
            }
        }

        /// <summary>
        /// Loop speed for the attack cycle. Wind-up and cool-down ramp linearly over _prepareTime:
        /// with circle speed 4, attack speed 10 and prepare time 1, AttackPrepare at delay 0.25
        /// gives 0.25 * 6 + 4 = 5.5, and AttackOver at the same delay gives 0.25 * -6 + 10 = 8.5.
        /// </summary>
        float getCurrentCircleSpeed()
        {
            float speed = 0;
            if (status == CrossCircleLocusStatus.Attack)
            {
                speed = _attackSpeed;
            }
            else if (status == CrossCircleLocusStatus.AttackPrepare)
            {
                speed = Mathf.Clamp01(_currentDelay / _prepareTime) * (_attackSpeed - _circleSpeed) + _circleSpeed;
            }
            else if (status == CrossCircleLocusStatus.AttackOver)
            {
                speed = Mathf.Clamp01(_currentDelay / _prepareTime) * (_circleSpeed - _attackSpeed) + _attackSpeed;
            }
            else
            {
                speed = _circleSpeed;
            }
            return speed;
        }
        
        /// <summary>
        /// Builds the whole route from the current center, advances the current segment's distance
        /// by speed times dt, and returns the point for the distance reached before this frame's
        /// step. Segment checks run in order as separate ifs, so a finished segment hands its
        /// overshoot to the next one, which is checked in the same call.
        /// </summary>
        Vector3 getCurrentVecByDelay(float dt, ref CrossCirclePath path)
        {
            float speed = _speed;
            if (_currentCenter != _circleCenter)
            {
                var direction = _circleCenter - _currentCenter;
                // The step is centerSpeed * dt divided by the squared offset length, clamped to 1,
                // as a fraction of the remaining offset: an offset of length 2 with centerSpeed 2
                // and dt 0.5 moves a quarter of the way, and once the fraction reaches 1 the
                // center lands exactly on _circleCenter.
                float d = Mathf.Clamp01(_centerSpeed * dt / direction.sqrMagnitude);
                _currentCenter += d * direction;
            }
            
            Vector3 enterVec = _inVec + _currentCenter;
            Vector3 exitVec = _outVec + _currentCenter;

            Vector3 circleEnterVec = _circleIn + _currentCenter;
            Vector3 circleExitVec = _circleOut + _currentCenter;

            // Each circle has one of these points and the current center as the ends of a
            // diameter, so every circle passes through the center and the two loops cross there.
            float enterRadius = Vector3.Distance(enterVec, _currentCenter) / 2;
            Vector3 enterCircleCenter = 0.5f * (enterVec + _currentCenter);
            float exitRadius = Vector3.Distance(_currentCenter, exitVec) / 2;
            Vector3 exitCircleCenter = 0.5f * (exitVec + _currentCenter);

            float circleInRadius = Vector3.Distance(_currentCenter, circleEnterVec) / 2;
            float circleOutRadius = Vector3.Distance(_currentCenter, circleExitVec) / 2;
            Vector3 circleInCenter = 0.5f * (circleEnterVec + _currentCenter);
            Vector3 circleOutCenter = 0.5f * (circleExitVec + _currentCenter);

            BattleData battleData = this.battleData;

            Rect spaceBox = battleData.spaceBox;
            // When the entry point lies below or above spaceBox, preparePoint is where the entry
            // circle meets that edge, on its left side (minus the root); resolvePoint takes the
            // right side (plus the root) of the exit circle. Inside the box the points stay at the
            // entry and exit points.
            Vector3 preparePoint = enterVec;
            if (spaceBox.y > enterVec.y)
            {
                preparePoint = new Vector3(enterCircleCenter.x - Mathf.Sqrt(Mathf.Pow(enterRadius, 2) - Mathf.Pow(spaceBox.y - enterCircleCenter.y, 2)), spaceBox.y);
            }
            else if (spaceBox.y + spaceBox.height < enterVec.y)
            {
                preparePoint = new Vector3(enterCircleCenter.x - Mathf.Sqrt(Mathf.Pow(enterRadius, 2) - Mathf.Pow(spaceBox.y + spaceBox.height - enterCircleCenter.y, 2)), spaceBox.y + spaceBox.height);
            }

            Vector3 resolvePoint = exitVec;
            if (spaceBox.y > exitVec.y)
            {
                resolvePoint = new Vector3(exitCircleCenter.x + Mathf.Sqrt(Mathf.Pow(exitRadius, 2) - Mathf.Pow(spaceBox.y - exitCircleCenter.y, 2)), spaceBox.y);
            }
            else if (spaceBox.y + spaceBox.height < exitVec.y)
            {
                resolvePoint = new Vector3(exitCircleCenter.x + Mathf.Sqrt(Mathf.Pow(exitRadius, 2) - Mathf.Pow(spaceBox.y + spaceBox.height - exitCircleCenter.y, 2)), spaceBox.y + spaceBox.height);
            }

            // Arc length from the entry point to preparePoint is the angle between them, folded to
            // at most PI, times the radius; an entry inside the box gives 0, and In ends at once.
            float enterCircleCenterAngleRadian = enterCircleCenter.radian(enterVec);
            float enterAngle = Mathf.Abs(enterCircleCenterAngleRadian - enterCircleCenter.radian(preparePoint));
            if (enterAngle > FC.PI)
            {
                enterAngle = FC.PIX2 - enterAngle;
            }

            float prepareDistance = enterAngle * enterRadius;
            
            // The rest of the entry half circle up to the center is the decelerating stretch; the
            // exit side mirrors this, with leaveDistance ending at resolvePoint and
            // resolveDistance running from there to the exit point.
            float decelerateInDistance = (FC.PI * enterRadius - prepareDistance);
            float circleOut2Distance = FC.PIX2 * circleOutRadius;
            float circleInDistance = FC.PIX2 * circleInRadius;

            float exitCircleCenterAngleRadian = exitCircleCenter.radian(exitVec);
            float exitAngle = Mathf.Abs(exitCircleCenterAngleRadian - exitCircleCenter.radian(resolvePoint));
            if (exitAngle > FC.PI)
            {
                exitAngle = FC.PIX2 - exitAngle;
            }
            float resolveDistance = exitAngle * exitRadius;
            float leaveDistance = (FC.PI * exitRadius - resolveDistance);

            if (path == CrossCirclePath.In)
            {
                if (_currentDistance >= prepareDistance)
                {
                    path = CrossCirclePath.DecelerateIn;
                    _currentDistance -= prepareDistance;
                }
                else
                {
                    speed = _speed;
                }
            }

            if (path == CrossCirclePath.DecelerateIn)
            {
                if (_currentDistance >= decelerateInDistance)
                {
                    path = CrossCirclePath.OutCircle;
                    _currentDistance -= decelerateInDistance;
                }
                else
                {
                    // Speed eases from _speed at the start to _circleSpeed at the end of the
                    // stretch. With _speed 10, _circleSpeed 4 and length 7: distance 0 gives 10,
                    // 3.5 gives 10 * 77 / 119, about 6.47, and 7 gives 10 * 56 / 140 = 4.
                    speed = _speed * (decelerateInDistance * (_speed + _circleSpeed) - _currentDistance * (_speed - _circleSpeed)) / (decelerateInDistance * (_speed + _circleSpeed) + _currentDistance * (_speed - _circleSpeed));
                }
            }

            if (path == CrossCirclePath.OutCircle)
            {
                if (_currentDistance >= circleOut2Distance)
                {
                    path = CrossCirclePath.InCircle;
                    _currentDistance -= circleOut2Distance;
                }
                else
                {
                    speed = getCurrentCircleSpeed();
                }
            }

            if (path == CrossCirclePath.InCircle)
            {
                // A finished inner loop leaves here only when the count is met; otherwise the jump
                // back to OutCircle happens after the distance step at the end.
                if (_currentDistance >= circleInDistance)
                {
                    if (checkCircleOver())
                    {
                        path = CrossCirclePath.AccelerateOut;
                        _currentDistance -= circleInDistance;
                    }
                }
                else
                {
                    speed = getCurrentCircleSpeed();
                }
            }

            if (path == CrossCirclePath.AccelerateOut)
            {
                if (_currentDistance >= leaveDistance)
                {
                    path = CrossCirclePath.Out;
                    _currentDistance -= leaveDistance;
                }
                else
                {
                    // Mirror of the deceleration formula: speed goes from _circleSpeed at the
                    // center to _speed at resolvePoint.
                    speed = _circleSpeed * (leaveDistance * (_circleSpeed + _speed) - _currentDistance * (_circleSpeed - _speed)) / (leaveDistance * (_circleSpeed + _speed) + _currentDistance * (_circleSpeed - _speed));
                }
            }

            if (path == CrossCirclePath.Out)
            {
                speed = _speed;
                
                if (_currentDistance >= resolveDistance)
                {
                    // The finished route returns _outVec itself, the value update compares against
                    // before calling arriveTarget.
                    return _outVec;
                }
            }

            Vector3 point = Vector3.zero;

            if (path == CrossCirclePath.In)
            {
                // The sign, set by whether the entry lies above the exit, picks the turning
                // direction for every segment; the entry arcs and inner loop add it while the
                // outer loop and exit arcs subtract it, so the two loops turn opposite ways.
                float prepareDir = _currentDistance / enterRadius * (enterVec.y > exitVec.y ? 1 : -1);

                float prepareRadian = enterCircleCenter.radian(enterVec) + prepareDir;
                point = new Vector3(enterCircleCenter.x + enterRadius * Mathf.Cos(prepareRadian), enterCircleCenter.y + enterRadius * Mathf.Sin(prepareRadian));
            }
            else if (path == CrossCirclePath.DecelerateIn)
            {
                float decelerateInDir = _currentDistance / enterRadius * (enterVec.y > exitVec.y ? 1 : -1);
                float decelerateInradian = enterCircleCenter.radian(preparePoint) + decelerateInDir;
                point = new Vector3(enterCircleCenter.x + enterRadius * Mathf.Cos(decelerateInradian), enterCircleCenter.y + enterRadius * Mathf.Sin(decelerateInradian));
            }
            else if (path == CrossCirclePath.OutCircle)
            {
                float circleOut2Dir = _currentDistance / circleOutRadius * (enterVec.y > exitVec.y ? 1 : -1);
                // Both loops start from the angle toward the shared center, so each loop begins
                // and ends at the crossing point.
                float circleOut2Radian = circleOutCenter.radian(_currentCenter) - circleOut2Dir;
                point = new Vector3(circleOutCenter.x + circleOutRadius * Mathf.Cos(circleOut2Radian), circleOutCenter.y + circleOutRadius * Mathf.Sin(circleOut2Radian));
            }
            else if (path == CrossCirclePath.InCircle)
            {
                float circleInDir = _currentDistance / circleInRadius * (enterVec.y > exitVec.y ? 1 : -1);
                float circleInRadian = circleInCenter.radian(_currentCenter) + circleInDir;
                point = new Vector3(circleInCenter.x + circleInRadius * Mathf.Cos(circleInRadian), circleInCenter.y + circleInRadius * Mathf.Sin(circleInRadian));
            }
            else if (path == CrossCirclePath.AccelerateOut)
            {
                float accelerateOutDir = _currentDistance / exitRadius * (enterVec.y > exitVec.y ? 1 : -1);
                float accelerateOutRadian = exitCircleCenter.radian(_currentCenter) - accelerateOutDir;
                point = new Vector3(exitCircleCenter.x + exitRadius * Mathf.Cos(accelerateOutRadian), exitCircleCenter.y + exitRadius * Mathf.Sin(accelerateOutRadian));
            }
            else if (path == CrossCirclePath.Out)
            {
                float resolveDir = _currentDistance / exitRadius * (enterVec.y > exitVec.y ? 1 : -1);
                float resolveRadian = exitCircleCenter.radian(resolvePoint) - resolveDir;
                point = new Vector3(exitCircleCenter.x + exitRadius * Mathf.Cos(resolveRadian), exitCircleCenter.y + exitRadius * Mathf.Sin(resolveRadian));
            }

            // The point above uses the distance before this step, so the speed chosen now first
            // shows in the next frame's position.
            _currentSpeed = speed;
            float currentDistance = _currentSpeed * dt;

            _currentDistance += currentDistance;

            // An inner loop finished with the count not yet met adds a loop and restarts the outer
            // loop with the overshoot. Outside counter mode the listener hears of every loop; in
            // counter mode it hears only once the stage cap on attack cycles has been reached.
            if (path == CrossCirclePath.InCircle && _currentDistance >= circleInDistance)
            {
                if (!checkCircleOver())
                {
                    _currentCircleCount++;
                    path = CrossCirclePath.OutCircle;
                    _currentDistance -= circleInDistance;

                    if (!_needCounter)
                    {
                        if (crossCircleListenerExist)
                        {
                            crossCircleListener.crossCircleLocusUpdateCount();
                        }
                    }
                    else if (_checkMoveCount && _currentCount >= _moveCount)
                    {
                        if (crossCircleListenerExist)
                        {
                            crossCircleListener.crossCircleLocusUpdateCount();
                        }
                    }
                }
            }
            
            return point;
        }
    }
}
