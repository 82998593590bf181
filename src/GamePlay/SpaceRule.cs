/*
 * Scrolls the battle map by moving baseNode so that a followed unit or a requested point moves
 * toward targetPoint, which starts at the centre of the view. Each move is clamped so that the map
 * box, widened by an inset, keeps covering the view, and its length is capped by a speed that
 * grows with the distance. SpaceRuleUpdateObject carries partial changes: each setter also sets a
 * matching Exist flag, so updateSpace applies only the fields a caller set.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Rect = UnityEngine.Rect;

namespace GamePlay
{
    public class SpaceRuleUpdateObject
    {
        private Rect _mapBox;
        private bool _resetMapInset;
        private Vector3 _point;
        private bool _selfMove;
        private Vector3 _selfMoveRate;
        private bool _resetCameraSpeed;
        private Unit _centerUnit;
        private bool _removeCenterUnit;
        private float _speed;

        public bool mapBoxExist;
        public bool resetMapInsetExist;
        public bool pointExist;
        public bool selfMoveExist;
        public bool selfMoveRateExist;
        public bool resetCameraSpeedExist;
        public bool centerUnitExist;
        public bool removeCenterUnitExist;
        public bool speedExist;

        public Rect mapBox
        {
            get{return _mapBox;}
            set
            {
                _mapBox = value;
                mapBoxExist = true;
            }
        }

        public bool resetMapInset
        {
            get { return _resetMapInset;}
            set
            {
                _resetMapInset = value;
                resetMapInsetExist = true;
            }
        }

        public Vector3 point
        {
            get{return _point;}
            set
            {
                _point = value;
                pointExist = true;
            }
        }

        public bool selfMove
        {
            get{return _selfMove;}
            set
            {
                _selfMove = value;
                selfMoveExist = true;
            }
        }

        public Vector3 selfMoveRate
        {
            get{return _selfMoveRate;}
            set
            {
                _selfMoveRate = value;
                selfMoveRateExist = true;
            }
        }

        public bool resetCameraSpeed
        {
            get{return _resetCameraSpeed;}
            set
            {
                _resetCameraSpeed = value;
                resetCameraSpeedExist = true;
            }
        }

        public Unit centerUnit
        {
            get
            {
                return _centerUnit;
            }
            set
            {
                // A unit without a node is stored as null, but centerUnitExist is still set, so
                // applying the object clears the followed unit.
                _centerUnit = value.node == null ? null : value;
                centerUnitExist = true;
            }
        }

        public bool removeCenterUnit
        {
            get{return _removeCenterUnit;}
            set
            {
                _removeCenterUnit = value;
                removeCenterUnitExist = true;
            }
        }

        public float speed
        {
            get{return _speed;}
            set
            {
                _speed = value;
                speedExist = true;
            }
        }
    }
    
    public class SpaceRule : Rule
    {
        private RectOffset _mapInset;
        private Rect _mapBox;
        private Vector3 _selfMoveRate;
        /// <summary>
        /// Corners of the map box widened by _mapInset, in baseNode space; getMapDelta clamps
        /// against them.
        /// </summary>
        private Vector3 leftBottomPoint;
        private Vector3 rightTopPoint;
        private float _maxSpeed;
        private float _minSpeed;
        private bool canSelfMove;
        private Vector3 mapDelta;
        private float _currentDelay;
        private float _delay;
        private Unit centerUnit;
        private Vector3 targetPoint;
        private float speed;
        
        public SpaceRule(Dictionary<string, object> parameters = null) : base(parameters)
        {
            // baseNode is still null here, so the corners are not computed yet; start calls
            // resetMapInset to compute them.
            this.mapInset = new RectOffset(0, 0, 0, 0);
            _maxSpeed = 10.0f;
            _minSpeed = 3.0f;
            _delay = 0.2f;
            targetPoint = Director.Instance.viewSize * 0.5f;
            mapDelta = Vector3.zero;
            canSelfMove = true;
            _mapBox = Rect.zero;
            _selfMoveRate = new Vector3(1, 1);
        }

        /// <summary>
        /// Assigning recomputes the corners from _mapBox, or from the battle data's spaceBox when
        /// _mapBox is Rect.zero. For example, box x 0 with left inset 50 gives leftBottomPoint.x of
        /// -50.
        /// </summary>
        private RectOffset mapInset
        {
            set
            {
                _mapInset = value;
                if (baseNode != null)
                {
                    var box = _mapBox;
                    var baseData = (BattleData)this.baseNode.baseData;
                    if (box == Rect.zero)
                    {
                        box = baseData.spaceBox;
                    }
                    leftBottomPoint = new Vector3(box.x - _mapInset.left,
                        box.y - _mapInset.bottom);
                    rightTopPoint = new Vector3(box.x + box.width + _mapInset.right,
                        box.y + box.height + _mapInset.top);
                }
            }
        }

        public override void start()
        {
            base.start();
            resetCameraSpeed();
            resetMapInset();
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (centerUnit == null)
            {
                return;
            }
            // setMapOffsetWithPoint returns at once while canSelfMove is false, so the map does
            // not follow the unit in this case.
            if (!canSelfMove)
            {
                setMapOffsetWithPoint(centerUnit.position);
                return;
            }
            var currentDelta = getBaseNodeDelta(centerUnit.position,targetPoint);
            var mapDelta = getCurrentMapDelta(currentDelta);
            
            // The map moves only after a nonzero clamped delta has lasted _delay (0.2 s). From
            // then on it moves every frame until the delta is zero, and a zero delta resets the
            // wait.
            if (mapDelta == Vector3.zero)
            {
                _currentDelay = 0;
            }
            else
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    setMapOffsetWithPoint(centerUnit.position);
                }
            }
        }

        public override void stop()
        {
            centerUnit = null;
            base.stop();
        }

        private void setMapOffsetWithPoint(Vector3 heroPos)
        {
            if (!canSelfMove)
            {
                return;
            }
            setMapOffsetWithCenter(heroPos,targetPoint);
        }

        private void setMapOffsetWithCenter(Vector3 center, Vector3 target)
        {
            addMapDelta(getBaseNodeDelta(center,target));
        }

        private Vector3 addMapDelta(Vector3 newMapDelta)
        {
            newMapDelta = getMapDelta(newMapDelta,_selfMoveRate);
            mapDelta = newMapDelta;
            // Moving baseNode by the clamped delta moves the whole map in its parent's space.
            baseNode.position += mapDelta;
            return newMapDelta;
        }

        /// <summary>
        /// Converts the baseNode-local point into the parent's space and returns how far baseNode
        /// must move for that point to land on target.
        /// </summary>
        private Vector3 getBaseNodeDelta(Vector3 center, Vector3 target)
        {
            var cenerWorldPoint = baseNode.convertToWorldSpace(center);
            var converCenterWorldPoint = baseNode.parent.convertToNodeSpace(cenerWorldPoint);
            var realDelta = target - converCenterWorldPoint;
            return realDelta;
        }

        private Vector3 getCurrentMapDelta(Vector3 newMapDelta)
        {
            var realDelta = getMapDelta(newMapDelta,_selfMoveRate);
            mapDelta = realDelta;
            return mapDelta;
        }

        private Vector3 getMapDelta(Vector3 newMapDelta, Vector3 moveRate)
        {
            var leftBottomWorldPoint = baseNode.convertToWorldSpace(leftBottomPoint);
            var convertLeftBottomWorldPoint = baseNode.parent.convertToNodeSpace(leftBottomWorldPoint);
            var rightTopWorldPoint = baseNode.convertToWorldSpace(rightTopPoint);
            var convertRightTopWorldPoint = baseNode.parent.convertToNodeSpace(rightTopWorldPoint);
            // Allowed deltas run from maxPoint to minPoint. For example, with the left corner at
            // parent x -100, the right corner at 1300 and a view 1136 wide, x is clamped to [-164,
            // 100], so a wanted 250 becomes 100 before moveRate scales it.
            var minPoint = new Vector3(-convertLeftBottomWorldPoint.x,
                -convertLeftBottomWorldPoint.y);
            var viewSize = Director.Instance.viewSize;
            var maxPoint = new Vector3(viewSize.x - convertRightTopWorldPoint.x,
                viewSize.y - convertRightTopWorldPoint.y);
            newMapDelta.x = Mathf.Max(maxPoint.x, Mathf.Min(minPoint.x, newMapDelta.x)) * moveRate.x;
            newMapDelta.y = Mathf.Max(maxPoint.y, Mathf.Min(minPoint.y, newMapDelta.y)) * moveRate.y;
            var speedOffset = newMapDelta.magnitude;
            if (speedOffset != 0)
            {
                // Step length is capped at sqrt(distance) kept within 3 and 10. A distance of 100
                // moves 10 per call; a distance of 4 gives speed 3, so the step is 3. This
                // overwrites speed, so values set through updateSpace or resetCameraSpeed last
                // only until the next nonzero delta.
                speed = Mathf.Clamp(Mathf.Sqrt(speedOffset), _minSpeed, _maxSpeed);
                var dir = Vector3.Normalize(newMapDelta);
                speedOffset = Mathf.Clamp(speedOffset, 0f, speed);
                newMapDelta = dir * speedOffset;
            }
            return newMapDelta;
        }

        private Vector3 getMapOffsetWithCenter(Vector3 center, Vector3 target, Vector3 moveRate)
        {
            var cenerWorldPoint = baseNode.convertToWorldSpace(center);
            var converCenterWorldPoint = baseNode.parent.convertToNodeSpace(cenerWorldPoint);
            var realValue = getMapDelta(target - converCenterWorldPoint, moveRate);
            return realValue;
        }

        public override void updateSpace(SpaceRuleUpdateObject obj)
        {
            base.updateSpace(obj);
            // The map box is stored before the inset reset so the recomputed corners use the new
            // box.
            if (obj.mapBoxExist)
            {
                _mapBox = obj.mapBox;
            }
            // resetMapInset, resetCameraSpeed and removeCenterUnit act on the flag's value, so
            // only true requests take effect.
            if (obj.resetMapInset)
            {
                resetMapInset();
            }
            // The point is applied before selfMove changes, so this move is governed by the
            // previous canSelfMove.
            if (obj.pointExist)
            {
                setMapOffsetWithPoint(obj.point);
            }
            if (obj.selfMoveExist)
            {
                canSelfMove = obj.selfMove;
            }
            if (obj.selfMoveRateExist)
            {
                _selfMoveRate = obj.selfMoveRate;
            }
            if (obj.resetCameraSpeed)
            {
                resetCameraSpeed();
            }
            if (obj.centerUnitExist)
            {
                centerUnit = obj.centerUnit;
            }
            // Applied after centerUnit, so a removal request wins when both are set.
            if (obj.removeCenterUnit)
            {
                centerUnit = null;
            }

            if (obj.speedExist)
            {
                speed = obj.speed;
            }
        }
        
        private void resetCameraSpeed()
        {
            speed = _minSpeed;
        }

        private void resetMapInset()
        {
            // Reassigning the same inset runs the property setter, which recomputes the corners
            // from the current box and baseNode.
            mapInset = _mapInset;
        }
        
    }
}
