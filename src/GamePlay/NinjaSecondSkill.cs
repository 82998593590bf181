/*
 * Second Ninja skill, run as a four-state sequence. Prepare waits out the prepare track, and Stay
 * plays the skill track and drives the round. After roundStop, StayOver waits until the track's
 * loop cycle completes. Over plays the over track and then sets _normalOver. Each status
 * assignment does its entry work and restarts the state timer, while update only checks that timer
 * against _delay.
 */
using UnityEngine;

namespace GamePlay
{
    public class NinjaSecondSkill : NinjaSkill
    {
        protected float _currentDelay;
        protected float _delay;
        protected NinjaSecondSkillStatus _status;

        protected NinjaSecondSkillStatus status
        {
            get { return _status; }
            set
            {
                _status = value;
                Boss boss = unit as Boss;
                if (_status == NinjaSecondSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == NinjaSecondSkillStatus.Stay)
                {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                }
                else if (_status == NinjaSecondSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // With a 0.4 s cycle and 1.0 s in Stay, ceil(2.5) * 0.4 - 1.0 = 0.2 s is left
                    // to finish the loop.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                }
                else if (_status == NinjaSecondSkillStatus.Over)
                {
                    // setTrackByStatus returns the length of the over track, which becomes the
                    // last wait.
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }

                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = NinjaSecondSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            switch (_status)
            {
                case NinjaSecondSkillStatus.Prepare:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaSecondSkillStatus.Stay;
                    }
                    break;
                case NinjaSecondSkillStatus.Stay:
                    _currentDelay += dt;
                    _roundObject.update(dt);
                    break;
                case NinjaSecondSkillStatus.StayOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaSecondSkillStatus.Over;
                    }
                    break;
                case NinjaSecondSkillStatus.Over:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        _normalOver = true;
                    }
                    break;
                default:
                    break;
            }
        }

        public override void roundStop(RoundObject roundObject)
        {
            // Stay does not end on time; only this callback leaves it.
            status = NinjaSecondSkillStatus.StayOver;
        }
    }
}
