/*
 * Moves a Ship toward touch points queued as MoveTargetData. initialize reads the touch data and
 * applies its moving flag. startWithUnit switches to a flight track and queues the first touch
 * vector. resetElapsed queues later vectors and updates the moving flag from newer touch data.
 * update steers toward the first pending target, snapping to it once reached or passed, then
 * removes finished targets. The skill is done when moving turns false, which also stops and clears
 * every queued target. stop sets the float flag and zeroes velocity.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GamePlay {
	public class ShipFlyMoveTarget : SkillInterval {

        private ExtendList<MoveTargetData> _moveTargets;
        private bool _normalOver;
        private FlyMoveTargetTouchData _touchData;
        private bool _moving;

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _normalOver = false;
            _moveTargets = new ExtendList<MoveTargetData>();
            // parameters must hold "touchData". A missing key throws, and a value of another type
            // leaves _touchData null.
            _touchData = parameters["touchData"] as FlyMoveTargetTouchData;
            // _moving starts false, so an initial moving of false returns early and the skill
            // keeps running. Only a change from true to false finishes it.
            updateMoving(_touchData.moving);
        }
        private void addMoveTarget(Vector3 touchVector) {
            // A zero touch vector queues no target.
            if (touchVector == Vector3.zero) {//filter zero vector
                return;
            }
            var target = new MoveTargetData();
            target.unit = unit;
            // Each target stores the move rates that apply when it is queued.
            target.xMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.xMoveRate;
            target.yMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.yMoveRate;
            target.touchVector = touchVector;
            _moveTargets.Add(target);
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            if (this.unit.group == UnitGroup.Ship) {
                var owner = (Ship)this.unit;
                owner.isFlyMove = true;
                owner.isFlyFloat = false;
                if (owner.track.equals(ShipTrack.FlyFloat)) {
                    if (owner.stickDirection.x < 0) {
                        var tracks = DataUtils.ShipFlyBackPBAnimates;
                        owner.setTrackFromTracks(tracks);
                    } else if (owner.stickDirection.x > 0) {
                        var tracks = DataUtils.ShipFlyMovePMAnimates;
                        owner.setTrackFromTracks(tracks);
                    }
                } else {
                    if (owner.stickDirection.x < 0) {
                        owner.track = ShipTrack.FlyBack;
                    } else if (owner.stickDirection.x > 0) {
                        owner.track = ShipTrack.FlyMove;
                    }
                }
            }
            addMoveTarget(_touchData.touchVector);
        }
        public override void stop() {
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                owner.isFlyMove = false;
                owner.isFlyFloat = true;
                owner.removeLinearVelocity();
            }
            base.stop();
        }
        public override void update(float dt) {
            base.update(dt);
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                var currentPoint = owner.bodyCenter;
                // The ship is forced to face Right throughout this movement.
                owner.direct = HeroDirect.Right;
                bool hasDeleteLaterTargets = false;
                foreach (MoveTargetData t in _moveTargets.ToArray) {
                    // A target counts as passed when the ship is farther from the target's start
                    // point than the target is. Example: start (0,0), target (3,0), ship at (4,0):
                    // 3 < 4, so the ship snaps back to (3,0).
                    if (Vector3.Distance(t.targetPos, t.unitPos) < Vector3.Magnitude(currentPoint - t.unitPos)) {
                        unit.removeLinearVelocity();
                        unit.setBodyPosition(t.targetPos);
                        t.stop();
                        hasDeleteLaterTargets = true;
                    } else if (currentPoint.similar(t.targetPos)) {
                        unit.removeLinearVelocity();
                        unit.setBodyPosition(t.targetPos);
                        t.stop();
                        hasDeleteLaterTargets = true;
                    } else {
                        // Only the first pending target steers the ship; break leaves later
                        // targets queued. The stick direction becomes the unit vector along the
                        // start-to-target angle.
                        var r = Vector3Convert.radian(t.unitPos, t.targetPos);
                        owner.stickDirection = new Vector3(Mathf.Cos(r), Mathf.Sin(r));
                        owner.updateLinearVelocity(owner.speed, t.targetPos);
                        break;
                    }
                }
                // Targets with deleteLater set are dropped after the loop. This pass runs only
                // when a target was stopped this frame.
                if (hasDeleteLaterTargets) {
                    _moveTargets.RemoveAll(delegate (MoveTargetData x) {
                        return x.deleteLater;
                    });
                }
            }
        }
        public override void resetElapsed(Dictionary<string, object> parameters) {
            _touchData = parameters["touchData"] as FlyMoveTargetTouchData;
            // Only the fields the new touch data marks as present are applied.
            if (_touchData.touchVectorExist) {
                addMoveTarget(_touchData.touchVector);
            }
            if (_touchData.movingExist) {
                updateMoving(_touchData.moving);
            }
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                var currentTrack = owner.track;
                if (currentTrack.equals(ShipTrack.FlyFloat) || currentTrack.equals(ShipTrack.FlyPrepare) || currentTrack.equals(ShipTrack.FlyMove) || currentTrack.equals(ShipTrack.FlyOver) || currentTrack.equals(ShipTrack.FlyBackPrepare) || currentTrack.equals(ShipTrack.FlyBack) || currentTrack.equals(ShipTrack.FlyBackOver)) {
                    if (owner.stickDirection.x < 0) {
                        owner.track = ShipTrack.FlyBack;
                    } else if (owner.stickDirection.x > 0) {
                        owner.track = ShipTrack.FlyMove;
                    }
                }
            }
        }
        public override bool isDone() {
            return _normalOver;
        }
        /// <summary>
        /// Stops every queued target before clearing the list.
        /// </summary>
        private void cleanMoveTargets() {
            foreach(var target in _moveTargets.ToArray) {
                target.stop();
            }
            _moveTargets.Clear();
        }
        private void updateMoving(bool moving) {
            // Only an actual change of the moving flag has any effect.
            if (_moving == moving) {
                return;
            }
            _moving = moving;
            _normalOver = !_moving;
            if (_normalOver) {
                cleanMoveTargets();
            }
        }
    }
}
