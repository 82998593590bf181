/*
 * Makes a Ship bob in place while airborne. startWithUnit stops its movement and picks a float
 * animation: a transition from forward or backward flight, or plain FlyFloat. Half of that
 * animation's length becomes the length of one bob step. update cycles through the
 * HeroFlyFloatStep values from Up to DownReverse, pushing velocity +_speed or -_speed according to
 * the step. The skill never reports done, so only stop ends it. Units outside the Ship group get
 * no setup, which leaves _skillDuration at 0.
 */
using UnityEngine;

namespace GamePlay {
    public class ShipFlyFloat : SkillInterval {

        private Vector3 kFloatingOffset = Vector3.zero;
        private float _skillElapsed;
        private float _skillDuration;
        private Vector3 _speed;
        private HeroFlyFloatStep _step;

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            if (this.unit.group == UnitGroup.Ship) {
                var owner = (Ship)this.unit;
                owner.stickDirection = Vector3.zero;
                owner.removeLinearVelocity();
                owner.isFlyFloat = true;
                float delay = 0f;
                if (owner.track.equals(HeroTrack.FlyMove)) {
                    var tracks = DataUtils.ShipFlyMoveOFAnimates;
                    delay = owner.setTrackFromTracks(tracks);
                } else if (owner.track.equals(HeroTrack.FlyBack)) {
                    var tracks = DataUtils.ShipFlyBackOFAnimates;
                    delay = owner.setTrackFromTracks(tracks);
                } else {
                    delay = owner.setTrack(ShipTrack.FlyFloat);
                }
                _skillDuration = delay / 2;
                // _speed is kFloatingOffset scaled by one display unit. With kFloatingOffset at
                // Vector3.zero, _speed is zero.
                _speed = kFloatingOffset * FloatConvert.toDP(1);
                _step = HeroFlyFloatStep.Up;
                _skillElapsed = 0;
            }
        }
        public override void stop() {
            if (unit.group == UnitGroup.Ship) {
                var owner = (Ship)unit;
                owner.isFlyFloat = false;
            }
            base.stop();
        }
        public override bool isDone() {
            return false;
        }
        public override void update(float dt) {
            base.update(dt);
            _skillElapsed += dt;
            if (_skillElapsed >= _skillDuration) {
                // The step advances by enum ordinal and wraps from DownReverse back to Up.
                _step = (HeroFlyFloatStep)((int)_step + 1);
                if ((int)_step > (int)HeroFlyFloatStep.DownReverse) {
                    _step = HeroFlyFloatStep.Up;
                }
                _skillElapsed = 0;
            }
            // Up and DownReverse push +_speed, while UpReverse and Down push -_speed.
            switch (_step) {
                case HeroFlyFloatStep.Up:
                case HeroFlyFloatStep.DownReverse:
                    unit.updateLinearVelocity(_speed);
                    break;
                case HeroFlyFloatStep.UpReverse:
                case HeroFlyFloatStep.Down:
                    unit.updateLinearVelocity(_speed * -1);
                    break;
            }
        }
    }
}
