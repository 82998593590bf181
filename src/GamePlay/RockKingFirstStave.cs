/*
 * Drives the boss through four phases: Prepare, Stay, StayOver and Over. Prepare stops movement
 * and waits for the prepare animation to finish. Stay plays the skill track, starts the round
 * object and ticks it each frame while counting effect time. The round's roundStop callback moves
 * the boss to StayOver, which waits until the current animation loop finishes. Over plays the over
 * track and then raises _normalOver.
 */
namespace GamePlay
{
	public class RockKingFirstStave : RockKingSkill
	{
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Time spent in Stay. StayOver uses it to find how far into the current loop the animation
		/// is.
		/// </summary>
		private float _currentEffectTime;
		private RockKingFirstStaveStatus _status;

		private RockKingFirstStaveStatus status
		{
			set
			{
				_status = value;
				// Each phase's timer restarts from zero, so _delay is always measured from
				// entering the phase.
				_currentDelay = 0;
				Boss boss = (Boss)unit;
				if (_status == RockKingFirstStaveStatus.Prepare)
				{
					boss.removeLinearVelocity();
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				}
				else if (_status == RockKingFirstStaveStatus.Stay)
				{
					boss.setTrackByStatus(skillTrack);
					_currentEffectTime = 0;
					_roundObject.start();
				}
				else if (_status == RockKingFirstStaveStatus.StayOver)
				{
					float single = boss.getTrackAnimateDelay(boss.track);
					// Waits out the rest of the current loop. For example, with a loop of 0.5 and
					// 1.2 elapsed, Ceil(2.4) is 3, so 3 × 0.5 − 1.2 gives 0.3.
					_delay = UnityEngine.Mathf.Ceil(_currentEffectTime / single) * single - _currentEffectTime;
				}
				else if (_status == RockKingFirstStaveStatus.Over)
				{
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
			}
			get
			{
				return _status;
			}
		}

		public RockKingFirstStave()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = RockKingFirstStaveStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == RockKingFirstStaveStatus.Prepare)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFirstStaveStatus.Stay;
				}
			}
			else if (_status == RockKingFirstStaveStatus.Stay)
			{
				_currentEffectTime = _currentEffectTime + dt;
				// Stay has no timeout of its own; it ends only when the round object calls
				// roundStop.
				_roundObject.update(dt);
			}
			else if (_status == RockKingFirstStaveStatus.StayOver)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFirstStaveStatus.Over;
				}
			}
			else if (_status == RockKingFirstStaveStatus.Over)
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
			status = RockKingFirstStaveStatus.StayOver;
		}
	}
}
