/*
 * Steers a Ship by its stick direction while the skill runs. startWithUnit flags the ship as
 * moving, picks a forward or backward flight track (through a transition set if it was floating),
 * and sets its velocity. update reapplies that velocity every frame from speed, stick direction
 * and the global x and y move rates. resetElapsed re-picks FlyMove or FlyBack when the skill is
 * restarted. The skill never reports done, so stop ends it, and units outside the Ship group are
 * left alone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class ShipFlyMove : SkillInterval {

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            if (this.unit.group == UnitGroup.Ship) {
                var owner = (Ship)this.unit;
                owner.isFlyMove = true;
                if (owner.track.equals(ShipTrack.FlyFloat)) {
                    // The sign of stick x picks backward or forward. An x of exactly 0 leaves the
                    // track unchanged.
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
                var xMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.xMoveRate;
                var yMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.yMoveRate;
                // Each axis is speed times stick component times that axis's rate. For example,
                // speed 10, stick (0.5, -1) and rates 1 and 0.8 give velocity (5, -8).
                var _x = owner.speed * owner.stickDirection.x * xMoveRate;
                var _y = owner.speed * owner.stickDirection.y * yMoveRate;
                owner.updateLinearVelocity(new Vector3(_x, _y));
            }
        }
        public override void stop() {
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                owner.isFlyMove = false;
            }
            base.stop();
        }
        /// <summary>
        /// Velocity is recomputed each frame, so stick changes take effect without restarting the
        /// skill.
        /// </summary>
        public override void update(float dt) {
            base.update(dt);
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                var xMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.xMoveRate;
                var yMoveRate = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.yMoveRate;
                var _x = owner.speed * owner.stickDirection.x * xMoveRate;
                var _y = owner.speed * owner.stickDirection.y * yMoveRate;
                owner.updateLinearVelocity(new Vector3(_x, _y));
            }
        }
        public override void resetElapsed() {
            base.resetElapsed();
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                var currentTrack = owner.track;
                // The track is switched only while the ship is on one of these flight tracks. Any
                // other current track is left alone.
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
            return false;
        }
    }
}
