/*
 * Runs the Tango skill's main animation while the round object fires. When the round stops, it
 * waits out the rest of the current animation loop and then ends. There is no prepare phase: start
 * goes straight to Stay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class TangoFirstSkill : TangoSkill {
        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Accumulates only in Stay and is never reset, so it holds the total attack time when Over
        /// is entered.
        /// </summary>
        private float _currentEffectTime;
        public TangoFirstSkill() : base() {

        }

        private TangoFirstSkillStatus _status;
        private TangoFirstSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                _currentDelay = 0;
                var boss = unit as Boss;
                if (_status == TangoFirstSkillStatus.Stay) {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                } else if (_status == TangoFirstSkillStatus.Over) {
                    var trackDelay = boss.getTrackAnimateDelay(boss.track);
                    // Pads to the next whole animation loop: with 0.5 s loops and 1.2 s of attack,
                    // ceil(2.4) = 3 loops give 1.5 s, so it waits 0.3 s.
                    _delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
                }
            }
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = TangoFirstSkillStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            if (_status == TangoFirstSkillStatus.Stay) {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            } else if (_status == TangoFirstSkillStatus.Over) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    _normalOver = true;
                }
            }
        }

        /// <summary>
        /// Entries whose type is null are fired as shot bullets; any other unknown type is ignored.
        /// </summary>
        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
            if (key == null) {
                createShotBullet(bulletObj);
            }
        }

        public override void roundStop(RoundObject roundObject) {
            status = TangoFirstSkillStatus.Over;
        }
    }
}
