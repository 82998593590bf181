/*
 * Plays a boss skill whose round starts partway through the prepare track. Prepare waits 23/30 s,
 * PrepareOver starts the round and waits out the rest of the track, and then Over plays the over
 * track before _normalOver is set. startWithUnit attaches an effect skeleton to the boss skeleton
 * for the whole skill, and stop removes it before the base stop. The round is updated every frame,
 * and no state waits on it.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class OldDaddyFirstSkill : OldDaddySkill
    {
        protected float _currentDelay;
        protected float _delay;
        protected SkeletonAnimation _effectSa;

        protected OldDaddyFirstSkillStatus _status;
        protected OldDaddyFirstSkillStatus status
        {
            get { return _status; }
            set
            {
                _status = value;
                Boss boss = unit as Boss;
                if (_status == OldDaddyFirstSkillStatus.Prepare)
                {
                    boss.setTrackByStatus(skillPrepareTrack);

                    // A fixed wait, which the PrepareOver branch then subtracts from the track
                    // length.
                    _delay = 23f/30f;
                }
                else if(_status == OldDaddyFirstSkillStatus.PrepareOver)
                {
                    // The rest of the current track: a 2.0 s track leaves 2.0 - 23/30, about 1.23
                    // s.
                    _delay = boss.getTrackAnimateDelay(boss.track) - _delay;
                    _roundObject.start();
                }
                else if (_status == OldDaddyFirstSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }

                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Boss boss = this.unit as Boss;

            SkeletonAnimation effectSa = cacheMgr.getSkeletonAnimationForKey("eft_boss_19");
            boss.sa.addChild(effectSa);
            _effectSa = effectSa;

            string[] tracks = { "boss1", "boss2" };
            // The effect plays boss1 then boss2 in series and is kept in _effectSa so that stop
            // can remove it.
            _effectSa.runSeriesAnimation(tracks);

            status = OldDaddyFirstSkillStatus.Prepare;
        }
        public override void update(float dt)
        {
            base.update(dt);
            _roundObject.update(dt);

            switch (_status)
            {
                case OldDaddyFirstSkillStatus.Prepare:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = OldDaddyFirstSkillStatus.PrepareOver;
                    }
                    break;
                case OldDaddyFirstSkillStatus.PrepareOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = OldDaddyFirstSkillStatus.Over;
                    }
                    break;
                case OldDaddyFirstSkillStatus.Over:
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
            INodeChild.removeFromParent<SkeletonAnimation>(ref _effectSa);
            base.stop();
        }
    }
}
