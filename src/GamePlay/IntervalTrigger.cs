/*
 * Fires a skill trigger on a fixed interval once battle has begun, counting elapsed time in update
 * and calling the base trigger when the interval is reached. Before its first firing, a
 * FollowAttack skill waits one full interval, while any other skill fires at battle start. The
 * base trigger ignores calls while _triggered is set, so another firing needs resetTrigger between
 * rounds.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
    public class IntervalTrigger : SkillTrigger
    {
        private float _interval; //触发间隔

        private float _elapsed;

        public string skillName;

        public IntervalTrigger()
        {
        }

        public override void observeBattleBegin()
        {
            base.observeBattleBegin();
            if (skillName == UnitSkill.FollowAttack)
            {
                resetInterval();
            }
            else
            {
                trigger();
            }
        }

        public override void checkTrigger()//起飞E
        {
            base.checkTrigger();
            if (battleBegan)
            {
                if (skillName == UnitSkill.FollowAttack)
                {
                    resetInterval();
                }
                else
                {
                    // This marks the trigger as fired without calling trigger, so the listener is
                    // not told.
                    _triggered = true;
                }
            }
            else
            {
                _triggered = false;
            }
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            _interval = config.floatValue("interval",0);
            _elapsed = 0;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (!battleBegan)
                return;
            _elapsed += dt;
            if (_interval <= _elapsed && !_triggered)
            {
                // Subtracting the interval rather than zeroing keeps the overshoot: with interval
                // 2 and elapsed 2.3, the next count starts from 0.3.
                _elapsed -= _interval;
                trigger();
            }
        }

        void resetInterval()
        {
            _elapsed = 0;
        }
    }
}
