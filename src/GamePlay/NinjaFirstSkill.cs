/*
 * Runs a Ninja boss skill through Prepare, Stay, StayOver and Over. The prepare track plays out,
 * then the skill track plays while the round runs. roundStop moves to StayOver to finish the
 * current loop cycle, and the over track plays before _normalOver is set. The setter fixes each
 * state's _delay and update advances on time; the base NinjaSkill can also end the skill on a
 * finish notification for this unit.
 */
using UnityEngine;

namespace GamePlay
{
    public class NinjaFirstSkill : NinjaSkill
    {
        protected float _currentDelay;
        protected float _delay;
        protected NinjaFirstSkillStatus _status;

        protected NinjaFirstSkillStatus status
        {
            get { return _status; }
            set
            {
                _status = value;

                Boss boss = unit as Boss;
                if (_status == NinjaFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == NinjaFirstSkillStatus.Stay)
                {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                }
                else if (_status == NinjaFirstSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // Uses the time counted in Stay before the reset below; a 0.6 s cycle after
                    // 1.0 s gives ceil(1.667) * 0.6 - 1.0 = 0.2 s.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                }
                else if (_status == NinjaFirstSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }

                // Placed after the branches so that StayOver can read the Stay time first.
                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = NinjaFirstSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            switch (_status)
            {
                case NinjaFirstSkillStatus.Prepare:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaFirstSkillStatus.Stay;
                    }
                    break;
                case NinjaFirstSkillStatus.Stay:

                    // Counted only for StayOver's cycle alignment; Stay itself ends through
                    // roundStop.
                    _currentDelay += dt;
                    _roundObject.update(dt);
                    break;
                case NinjaFirstSkillStatus.StayOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaFirstSkillStatus.Over;
                    }
                    break;
                case NinjaFirstSkillStatus.Over:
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
            status = NinjaFirstSkillStatus.StayOver;
        }
    }
}
