/*
 * Moves a unit through a list of configured room locations, each snapped to the nearest grid
 * corner, pausing between them. Progress is a state machine run by the status setter: Prepare
 * places the unit on the location at currentCount, Check picks Move or Over, Move hands the
 * movement to the unit through gridLocusStartMove and waits until it stands on the target, Stay
 * waits the configured time, and Over reports arrival. currentCount, which indexes every location,
 * speed and time lookup, advances only through arriveNextLocation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class GridLocus : Locus
    {
        protected float _delay;
        protected float _currentDelay;

        List<object> _locations;
        List<object> _times;
        List<object> _speeds;

        Vector2 _gridSize;

        int currentCount;

        protected Vector3 startPos;
        protected Vector3 targetPos;

        private GridLocusStatus _status;

        protected virtual GridLocusStatus status
        {
            set
            {
                // Setting the current status again does nothing; a new status runs its entry
                // action at once.
                if (_status == value)
                {
                    return;
                }
                // _status is stored before the entry actions because Check and Stay set status
                // again from inside this setter, so a Stay, Check, Move chain can run within one
                // assignment.
                _status = value;

                // Prepare teleports the unit to the snapped location without any movement.
                if (_status == GridLocusStatus.Prepare)
                {
                    var location = getNextLocation();
                    if (location != null)
                    {
                        targetPos = getGridAtLocation(location);
                        unit.setBodyPosition(targetPos);
                    }
                }
                else if (_status == GridLocusStatus.Check)
                {
                    var location = getNextLocation();
                    if (location != null)
                    {
                        status = GridLocusStatus.Move;
                    }
                    else
                    {
                        status = GridLocusStatus.Over;
                    }
                }
                else if (_status == GridLocusStatus.Move)
                {
                    startMove();
                }
                else if (_status == GridLocusStatus.Stay)
                {
                    startStay();
                }
                else if (_status == GridLocusStatus.Over)
                {
                    arriveTarget();
                    _normalOver = true;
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

            _locations = parameters.listValue("location", null);
            _gridSize = parameters.vector2Value("gridSize");
            _times = parameters.listValue("time", null);
            object speeds = parameters.objectValue("speed", null);
            if (speeds != null)
            {
                // A single speed value is wrapped in a one-item list so startMove can index it the
                // same way.
                if (speeds as List<object> == null)
                {
                    speeds = new List<object>{speeds};
                }
                _speeds = speeds.toList(null);
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = GridLocusStatus.Prepare;
        }

        protected override void updateSpeed(Dictionary<string, object> parameters)
        {
            _needChangeSpeed = parameters.boolValue("needChangeSpeed", false);

            if (_needChangeSpeed)
            {
                _maxSpeed = parameters.floatValue("maxSpeed", 0);
                _minSpeed = parameters.floatValue("minSpeed", 0);

                _changeSpeed = parameters.floatValue("changeSpeed", 0);

                _changeSpeedDelay = parameters.floatValue("changeDuration", 0);

                _needLoopSpeed = parameters.boolValue("needLoopSpeed", false);

                _currentChangeSpeedDelay = 0;
                _speedDirty = false;

                // A zero maximum means no cap, except when looping with a negative change speed,
                // where the current _speed becomes the cap.
                if (_maxSpeed.isZero())
                {
                    _maxSpeed = float.MaxValue;
                    if (_needLoopSpeed && _changeSpeed < 0)
                    {
                        _maxSpeed = _speed;
                    }
                }
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == GridLocusStatus.Move)
            {
                updateMove(dt);
            }
            else if (_status == GridLocusStatus.Stay)
            {
                updateStay(dt);
            }
        }

        protected virtual void updateMove(float dt)
        {
            // Exact position equality: the state advances only once the unit stands on the snapped
            // target.
            if (targetPos == unit.position)
            {
                status = GridLocusStatus.Stay;
            }
        }

        protected virtual void updateStay(float dt)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                // Overshoot is subtracted rather than dropped, though startStay zeroes the delay
                // on each new Stay.
                _currentDelay -= _delay;
                status = GridLocusStatus.Check;
            }
        }

        protected virtual void startMove()
        {
            var location = getNextLocation();
            targetPos = getGridAtLocation(location);
            startPos = unit.position;

            if (_speeds != null)
            {
                // The index is clamped, so when fewer speeds than moves are given the last speed
                // is reused; with no speed list the speed is 0.
                int speedIndex = Mathf.Clamp(currentCount, 0, _speeds.Count - 1);
                _speed = _speeds[speedIndex].toFloat();
            }
            else
            {
                _speed = 0;
            }

            unit.gridLocusStartMove();
        }

        private void startStay()
        {
            _currentDelay = 0;
            // The wait after reaching location n uses time entry n - 1; a missing entry or a zero
            // time skips the wait and goes straight to Check.
            int timeIndex = Mathf.Max(0, currentCount - 1);
            if (_times == null || timeIndex >= _times.Count)
            {
                _delay = 0;
            }
            else
            {
                _delay = _times[timeIndex].toFloat();
            }

            if (_delay.isZero())
            {
                status = GridLocusStatus.Check;
            }
        }

        private Vector3 getGridAtLocation(Dictionary<string, object> location)
        {
            Vector3 point = unit.getRoomLocationVec(location, false);
            return getGridAtPoint(point);
        }

        /// <summary>
        /// Snaps to the nearest corner of the grid cell found from the point. If the cell corner
        /// comes out as (2, 4) with grid size 2, the candidates are (2, 4), (4, 4), (4, 6) and (2,
        /// 6), and the point (3.5, 4.2) snaps to (4, 4); on a tie the earlier candidate is kept
        /// because the comparisons are strict.
        /// </summary>
        protected Vector3 getGridAtPoint(Vector3 point)
        {
            int gridX = (point.x / _gridSize.x).toInt();
            int gridY = (point.y / _gridSize.y).toInt();
            Vector3 positionGridPoint = new Vector3(gridX * _gridSize.x, gridY * _gridSize.y);
            Vector3 gridPointRight = new Vector3(positionGridPoint.x + _gridSize.x, positionGridPoint.y);
            Vector3 gridPointRightUp = new Vector3(gridPointRight.x, gridPointRight.y + _gridSize.y);
            Vector3 gridPointLeftUp = new Vector3(positionGridPoint.x, positionGridPoint.y + _gridSize.y);

            Vector3 nearGridPoint = positionGridPoint;
            if (Vector3.Distance(nearGridPoint, point) > Vector3.Distance(gridPointRight, point))
            {
                nearGridPoint = gridPointRight;
            }

            if (Vector3.Distance(nearGridPoint, point) > Vector3.Distance(gridPointRightUp, point))
            {
                nearGridPoint = gridPointRightUp;
            }

            if (Vector3.Distance(nearGridPoint, point) > Vector3.Distance(gridPointLeftUp, point))
            {
                nearGridPoint = gridPointLeftUp;
            }
            return nearGridPoint;
        }

        private Dictionary<string, object> getNextLocation()
        {
            // Returns null once every location is used, which Check turns into Over.
            if (currentCount >= _locations.Count)
            {
                return null;
            }

            return _locations[currentCount].toDictionary();
        }

        protected void arriveNextLocation()
        {
            currentCount++;
        }
    }
}
