/*
 * Runs a Ninja skill that moves along a series of paths while its round fires. After the prepare
 * track, Stay starts the skill track, the round and path 0, and each pathStop starts the next path
 * until all configured paths are used. roundStop switches to Wait, which holds until the path
 * object reports done. WaitOver then finishes the current track cycle, and Over plays the over
 * track before _normalOver.
 */
using UnityEngine;

namespace GamePlay
{
    public class NinjaThirdSkill : NinjaSkill
    {
        protected float _currentDelay;
        protected float _delay;
        /// <summary>
        /// _currentCount is the index of the path now running, and _count is the number of entries
        /// in the config path list.
        /// </summary>
        protected int _currentCount;
        protected int _count;
        /// <summary>
        /// Time since Stay began, kept running through Wait so that WaitOver can align to the track
        /// cycle.
        /// </summary>
        protected float _currentEffectTime;
        protected NinjaThirdSkillStatus _status;

        protected NinjaThirdSkillStatus status
        {
            get { return _status; }
            set
            {
                _status = value;
                Boss boss = unit as Boss;
                if (_status == NinjaThirdSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == NinjaThirdSkillStatus.Stay)
                {
                    boss.setTrackByStatus(skillTrack);
                    _roundObject.start();
                    _pathObject.start(0);
                    _currentEffectTime = 0;
                }
                else if (_status == NinjaThirdSkillStatus.WaitOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // Example: a 0.5 s cycle with 1.7 s since Stay began gives ceil(3.4) * 0.5 -
                    // 1.7 = 0.3 s.
                    _delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
                }
                else if (_status == NinjaThirdSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }

                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _currentCount = 0;
            _count = _config.listValue("path", null).Count;
            status = NinjaThirdSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // The path is updated in every state, so it keeps moving during Wait and after it.
            _pathObject.update(dt);

            switch (_status)
            {
                case NinjaThirdSkillStatus.Prepare:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaThirdSkillStatus.Stay;
                    }
                    break;
                case NinjaThirdSkillStatus.Stay:
                    _currentEffectTime += dt;
                    _roundObject.update(dt);
                    break;
                case NinjaThirdSkillStatus.Wait:
                    _currentEffectTime += dt;
                    if (_pathObject.isDone())
                    {
                        status = NinjaThirdSkillStatus.WaitOver;
                    }
                    break;
                case NinjaThirdSkillStatus.WaitOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = NinjaThirdSkillStatus.Over;
                    }
                    break;
                case NinjaThirdSkillStatus.Over:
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
            status = NinjaThirdSkillStatus.Wait;
        }

        public override void pathStop()
        {
            _currentCount++;
            // With three paths, the first two stops start paths 1 and 2, and the third stop starts
            // nothing.
            if (_currentCount < _count)
            {
                _pathObject.start(_currentCount);
            }
        }
    }
}
