/*
 * Drives the dragon's skill through Prepare, Stay, StayOver and Over. Prepare waits for the
 * prepare track. Stay plays the skill track and ticks the round object until roundStop. StayOver
 * waits for the current loop to end, and Over waits for the over track before raising _normalOver.
 * The timer is cleared at the end of the setter, so StayOver can read how long Stay has run.
 */
using System;
using UnityEngine;

namespace GamePlay
{
	public class ShadowDragonFirstSkill : ShadowDragonSkill
	{
		private Single _currentDelay;

		private Single _delay;

		private ShadowDragonFirstSkillStatus _status;

		private ShadowDragonFirstSkillStatus status
		{
			set
			{
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ShadowDragonFirstSkillStatus.Prepare)
				{
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				}
				else if (_status == ShadowDragonFirstSkillStatus.Stay)
				{
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
				}
				else if (_status == ShadowDragonFirstSkillStatus.StayOver)
				{
					Single single = boss.getTrackAnimateDelay(boss.track);
					// _currentDelay still holds Stay's elapsed time here. For example, a loop of
					// 0.6 after 1.0 gives Ceil(1.67) = 2, and 1.2 − 1.0 leaves 0.2.
					_delay = UnityEngine.Mathf.Ceil(_currentDelay / single) * single - _currentDelay;
				}
				else if (_status == ShadowDragonFirstSkillStatus.Over)
				{
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				_currentDelay = 0;
			}
			get
			{
				return _status;
			}
		}

		public ShadowDragonFirstSkill()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = ShadowDragonFirstSkillStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == ShadowDragonFirstSkillStatus.Prepare)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = ShadowDragonFirstSkillStatus.Stay;
				}
			}
			else if (_status == ShadowDragonFirstSkillStatus.Stay)
			{
				// Counted only so StayOver can measure the current loop; Stay ends through
				// roundStop.
				_currentDelay = _currentDelay + dt;
				_roundObject.update(dt);
			}
			else if (_status == ShadowDragonFirstSkillStatus.StayOver)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = ShadowDragonFirstSkillStatus.Over;
				}
			}
			else if (_status == ShadowDragonFirstSkillStatus.Over)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = ShadowDragonFirstSkillStatus.StayOver;
		}
	}
}
