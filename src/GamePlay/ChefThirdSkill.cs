/*
 * Runs a chef boss skill in four stages whose tracks come from skillPrepareTrack, skillTrack and
 * skillOverTrack. If the boss's "takeDrumstick" info is already true, Prepare is skipped and the
 * skill goes straight to Stay. Otherwise, entering Stay posts "ChefTakeDrumstickNotification" with
 * the boss. Stay runs the round object until roundStop, StayOver waits out the current track loop,
 * and Over plays the closing track before the skill is flagged done.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	public class ChefThirdSkill : ChefSkill
	{	
        private float _currentDelay;

        private float _delay;

        private ChefThirdSkillStatus _status;

        private ChefThirdSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ChefThirdSkillStatus.Prepare)
                {
					bool takeDrumstick = boss.getBoolFromOtherInfo("takeDrumstick");
					if (takeDrumstick)
					{
						// This nested assignment does the Stay entry work and resets
						// _currentDelay; the return then skips setting a Prepare track and delay.
						status = ChefThirdSkillStatus.Stay;
						return;
					}
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == ChefThirdSkillStatus.Stay)
                {
					bool takeDrumstick = boss.getBoolFromOtherInfo("takeDrumstick");
					if (!takeDrumstick)
					{
						noticeCenter.Post("ChefTakeDrumstickNotification", unit);
					}
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
                }
                else if (_status == ChefThirdSkillStatus.StayOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    float loopEnd = Mathf.Ceil(_currentDelay / animateDelay) * animateDelay;
                    // With a 1.2s loop and 3.0s in Stay, loopEnd is ceil(2.5)*1.2 = 3.6, so
                    // StayOver lasts 0.6s.
                    _delay = loopEnd - _currentDelay;
                }
                else if (_status == ChefThirdSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }
                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = ChefThirdSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == ChefThirdSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ChefThirdSkillStatus.Stay;
                }
            }
            else if (_status == ChefThirdSkillStatus.Stay)
            {
                // Stay has no timeout; the time is counted only so StayOver can find the loop
                // boundary.
                _currentDelay += dt;
                _roundObject.update(dt);
            }
            else if (_status == ChefThirdSkillStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ChefThirdSkillStatus.Over;
                }
            }
            else if (_status == ChefThirdSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }

		/// <summary>
		/// Called when the round object finishes, and ends Stay.
		/// </summary>
		public override void roundStop(RoundObject roundObject)
		{
			status = ChefThirdSkillStatus.StayOver;
		}
	}
}
