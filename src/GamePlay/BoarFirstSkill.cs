/*
 * Runs a boar boss skill in four stages. Prepare plays a prepare track and waits for its length,
 * and Stay loops the skill track while a round object runs. When the round object calls roundStop,
 * StayOver waits for the current loop of the track to finish, and Over plays a closing track
 * before flagging the skill done. The status setter does each stage's entry work and resets the
 * timer, and update only adds time.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	public class BoarFirstSkill : BoarSkill
	{	
		private string BossTrackBoarFirstSkillPrepare = "BoarFirstSkillPrepare";
		private string BossTrackBoarFirstSkill = "BoarFirstSkill";
		private string BossTrackBoarFirstSkillOver = "BoarFirstSkillOver";

        private float _currentDelay;

        private float _delay;

        private BoarFirstSkillStatus _status;

        /// <summary>
        /// Every assignment reruns the entry work for the stage, even if the value has not changed.
        /// </summary>
        private BoarFirstSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == BoarFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBoarFirstSkillPrepare);
                }
                else if (_status == BoarFirstSkillStatus.Stay)
                {
					boss.track = BossTrackBoarFirstSkill;
					_roundObject.start();
                }
                else if (_status == BoarFirstSkillStatus.StayOver)
                {
                    // _currentDelay still holds the time spent in Stay, because the reset comes
                    // last. With a 0.8s loop and 2.0s in Stay, loopEnd is ceil(2.5)*0.8 = 2.4, so
                    // StayOver lasts 0.4s.
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    float loopEnd = Mathf.Ceil(_currentDelay / animateDelay) * animateDelay;
                    _delay = loopEnd - _currentDelay;
                }
                else if (_status == BoarFirstSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackBoarFirstSkillOver);
                }
                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = BoarFirstSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BoarFirstSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BoarFirstSkillStatus.Stay;
                }
            }
            else if (_status == BoarFirstSkillStatus.Stay)
            {
                // Stay has no timeout; its time is counted only so StayOver can find the loop
                // boundary.
                _currentDelay += dt;
                _roundObject.update(dt);
            }
            else if (_status == BoarFirstSkillStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BoarFirstSkillStatus.Over;
                }
            }
            else if (_status == BoarFirstSkillStatus.Over)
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
			status = BoarFirstSkillStatus.StayOver;
		}
	}
}
