/*
 * Runs the Tango skill's looping attack, in which the round and path objects are set to loop and
 * both start together in Stay. When the round stops, the skill stays in Wait until the path
 * reports done, then pads to the end of the current animation loop and ends. The path object is
 * advanced every frame, whatever the status.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class TangoFourthSkill : TangoSkill {
        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Reset when Stay starts and counted through both Stay and Wait, so the pad covers both
        /// phases.
        /// </summary>
        private float _currentEffectTime;
        public TangoFourthSkill() : base() {

        }

        private TangoFourthSkillStatus _status;
        private TangoFourthSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                _currentDelay = 0;
                var boss = unit as Boss;
                if (_status == TangoFourthSkillStatus.Stay) {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                    _pathObject.start();
                    _currentEffectTime = 0;
                } else if (_status == TangoFourthSkillStatus.WaitOver) {
                    var trackDelay = boss.getTrackAnimateDelay(boss.track);
                    // Example: with a 0.6 s loop and 1.5 s of effect time, ceil(2.5) = 3 loops
                    // give 1.8 s, so 0.3 s remains.
                    _delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            // Both objects are set to loop here, before startWithUnit starts them.
            _roundObject.loop = true;
            _pathObject.loop = true;
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = TangoFourthSkillStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            _pathObject.update(dt);
            if (_status == TangoFourthSkillStatus.Stay) {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            } else if (_status == TangoFourthSkillStatus.Wait) {
                _currentEffectTime += dt;
                if (_pathObject.isDone()) {
                    status = TangoFourthSkillStatus.WaitOver;
                }
            } else if (_status == TangoFourthSkillStatus.WaitOver) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    _normalOver = true;
                }
            }
        }

        public override void roundStop(RoundObject roundObject) {
            status = TangoFourthSkillStatus.Wait;
        }
    }
}
