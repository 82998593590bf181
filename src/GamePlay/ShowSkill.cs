/*
 * Runs a three-phase boss display skill as a timer-driven state machine: each `status` assignment
 * starts that phase's track, stores its length in `_delay` and resets `_currentDelay`. `update`
 * adds frame time to `_currentDelay` and steps Prepare to Show to Over once `_delay` is reached,
 * then flags a normal finish. `startWithUnit` must run before `update`, because the setter casts
 * `unit` to `Boss`.
 */
using System;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Display skill: prepare, a show loop that lasts at least `duration` in whole loops, then the
    /// over track.
    /// </summary>
    public class ShowSkill : StageCounter
    {
        private static String BossTrackShowPrepare = "ShowPrepare";
        private static String BossTrackShow = "Show";
        private static String BossTrackShowOver = "ShowOver";

        private float _currentDelay;
        private float _delay;

        private ShowSkillStatus _status;
        private ShowSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // There is no same-value guard, so setting the current status again restarts its
                // track and timer.
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ShowSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackShowPrepare);
                }
                else if (_status == ShowSkillStatus.Show)
                {
                    // A duration of 0 gives a `_delay` of 0, so Show ends on the next update.
                    float duration = DictionaryConvert.floatValue(_config, "duration");
                    float animateDelay = boss.setTrack(BossTrackShow);
                    // Rounds up to whole loops, e.g. a duration of 2.5 with a 1.0 loop shows for
                    // 3.0.
                    _delay = Mathf.Ceil(duration / animateDelay) * animateDelay;
                }
                else if(_status == ShowSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackShowOver);
                }
                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = ShowSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == ShowSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    status = ShowSkillStatus.Show;
            }
            else if (_status == ShowSkillStatus.Show)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    status = ShowSkillStatus.Over;
            }
            else if (_status == ShowSkillStatus.Over)
            {
                _currentDelay += dt;
                // Finishing the over track only sets `_normalOver`. This class does not override
                // `stop`.
                if (_currentDelay >= _delay)
                    _normalOver = true;
            }
        }
    }
}
