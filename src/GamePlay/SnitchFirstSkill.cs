/*
 * Plays the Snitch skill as a timed sequence in five phases: a prepare animation, an attack phase
 * where the round and path objects run, a wait until the path finishes, a pad to the end of the
 * current animation loop, and a closing animation. The status setter starts each phase and sets
 * _delay, and update counts time against it. The move out of Stay comes only from roundStop.
 */
using UnityEngine;

namespace GamePlay {
    public class SnitchFirstSkill : SnitchSkill {
        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Time spent in Stay and Wait, used to line the close up with the length of the skill
        /// animation's loop.
        /// </summary>
        private float _currentEffectTime;
        public SnitchFirstSkill() : base() {

        }

        private SnitchFirstSkillStatus _status;
        private SnitchFirstSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                var boss = unit as Boss;
                if (_status == SnitchFirstSkillStatus.Prepare) {
                    // The value returned for the prepare track is used as the length of the
                    // prepare phase.
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                } else if (_status == SnitchFirstSkillStatus.Stay) {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                    _pathObject.start();
                    _currentEffectTime = 0;
                } else if (_status == SnitchFirstSkillStatus.WaitOver) {
                    var trackDelay = boss.getTrackAnimateDelay(boss.track);
                    // Example: a 0.8 s loop and 2.0 s of effect time give ceil(2.5) = 3 loops, or
                    // 2.4 s, so 0.4 s more is waited; an exact multiple gives 0.
                    _delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
                } else if (_status == SnitchFirstSkillStatus.Over) {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }
                // Reset after any status change, so each timed phase counts from zero.
                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = SnitchFirstSkillStatus.Prepare;
        }

        public override void update(float dt) {
            base.update(dt);
            // The path object advances in every status.
            _pathObject.update(dt);
            if (_status == SnitchFirstSkillStatus.Prepare) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    status = SnitchFirstSkillStatus.Stay;
                }
            } else if (_status == SnitchFirstSkillStatus.Stay) {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            } else if (_status == SnitchFirstSkillStatus.Wait) {
                _currentEffectTime += dt;
                if (_pathObject.isDone()) {
                    status = SnitchFirstSkillStatus.WaitOver;
                }
            } else if (_status == SnitchFirstSkillStatus.WaitOver) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = SnitchFirstSkillStatus.Over;
                }
            } else if (_status == SnitchFirstSkillStatus.Over) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    _normalOver = true;
                }
            }
        }

        public override void roundStop(RoundObject roundObject) {
            status = SnitchFirstSkillStatus.Wait;
        }
    }
}
