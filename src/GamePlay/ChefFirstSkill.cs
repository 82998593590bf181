/*
 * Runs a four-stage boss attack that update drives each frame. Prepare waits for the windup track
 * to finish. Stay runs the round object until it calls roundStop. StayOver waits out the rest of
 * the current loop cycle. Over waits for the closing track and then sets _normalOver. The status
 * setter performs each stage's entry actions and resets _currentDelay, so update only adds time
 * and compares it with _delay; startWithUnit must run first, since it enters Prepare.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	/// <summary>
	/// Same stage flow as the boar's first skill, using the chef's status-based tracks.
	/// </summary>
	public class ChefFirstSkill : ChefSkill
	{	
        private float _currentDelay;

        private float _delay;

        private ChefFirstSkillStatus _status;

        private ChefFirstSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // There is no same-value guard here, so every assignment reruns the entry actions
                // below and restarts the timer.
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ChefFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == ChefFirstSkillStatus.Stay)
                {
					// The length of the Stay track is not stored in _delay, because Stay has no
					// timer of its own and ends only through roundStop.
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
                }
                else if (_status == ChefFirstSkillStatus.StayOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    // Rounds up to the next full loop cycle so Stay never cuts off mid-cycle; an
                    // exact multiple gives zero wait.
                    float loopEnd = Mathf.Ceil(_currentDelay / animateDelay) * animateDelay;
                    _delay = loopEnd - _currentDelay;
                }
                else if (_status == ChefFirstSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }
                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = ChefFirstSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == ChefFirstSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ChefFirstSkillStatus.Stay;
                }
            }
            else if (_status == ChefFirstSkillStatus.Stay)
            {
                // Time keeps counting through Stay because StayOver reads this total to find how
                // far into the current loop cycle the animation is.
                _currentDelay += dt;
                _roundObject.update(dt);
            }
            else if (_status == ChefFirstSkillStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ChefFirstSkillStatus.Over;
                }
            }
            else if (_status == ChefFirstSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Over is never left here; _normalOver is the signal that the skill is done.
                    _normalOver = true;
                }
            }
        }

		public override void roundStop(RoundObject roundObject)
		{
			status = ChefFirstSkillStatus.StayOver;
		}
	}
}
