/*
 * Plays a three-stage boss skill. A prepare track runs out its length, then a looping skill track
 * plays while the round runs. Once the round stops, the skill finishes the current loop cycle,
 * plays the over track and raises _normalOver. The status setter sets each stage's _delay and
 * update advances on elapsed time, except in Stay, which ends only through roundStop.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class MageFirstSkill : MageSkill
    {
        private static string BossTrackMageFirstSkillPrepare = "MageFirstSkillPrepare";
        private static string BossTrackMageFirstSkill = "MageFirstSkill";
        private static string BossTrackMageFirstSkillOver = "MageFirstSkillOver";

        protected float _currentDelay;
        protected float _delay;
        protected MageFirstSkillStatus _status;

        protected MageFirstSkillStatus status
        {
            get { return _status; }
            set
            {
                _status = value;
                Boss boss = unit as Boss;
                if (_status == MageFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackMageFirstSkillPrepare);
                }
                else if (_status == MageFirstSkillStatus.Stay)
                {
                    boss.track = BossTrackMageFirstSkill;
                    _roundObject.start();
                }
                else if (_status == MageFirstSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // Reads _currentDelay, which still holds the time spent in Stay, before the
                    // reset at the end of the setter; with a 0.5 s cycle and 1.3 s elapsed,
                    // ceil(2.6) * 0.5 - 1.3 = 0.2 s.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                }
                else if(_status == MageFirstSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackMageFirstSkillOver);
                }
                // Must stay after the branches, because StayOver computes its wait from the
                // elapsed time.
                _currentDelay = 0;
            }
        }
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = MageFirstSkillStatus.Prepare;
        }
        public override void update(float dt)
        {
            base.update(dt);
            switch (_status)
            {
                case MageFirstSkillStatus.Prepare:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = MageFirstSkillStatus.Stay;
                    }
                    break;
                case MageFirstSkillStatus.Stay:
                    // Time is counted in Stay only so that StayOver can find where the looping
                    // track is in its cycle.
                    _currentDelay += dt;
                    _roundObject.update(dt);
                    break;
                case MageFirstSkillStatus.StayOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = MageFirstSkillStatus.Over;
                    }
                    break;
                case MageFirstSkillStatus.Over:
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

        public override void stop()
        {
            base.stop();
        }
        public override void roundStop(RoundObject roundObject)
        {
            // Called when the round ends; this is the only way out of Stay.
            status = MageFirstSkillStatus.StayOver;
        }
    }
}
