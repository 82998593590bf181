/*
 * Runs a boss skill as a timed state machine. Prepare plays the prepare track and starts the
 * bullet round, Stay loops the skill track with the muzzle effect, and Wait holds until every
 * spawned sunlight is marked for deletion. WaitOver pads to the end of the current animation loop,
 * and Over plays the closing track before setting _normalOver. The status setter does each state's
 * entry work and resets _currentDelay, so update only accumulates time and switches states.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class DishwasherFirstSkill : DishwasherSkill
	{
		private static string BossTrackDishwasherFirstSkillPrepare = "DishwasherFirstSkillPrepare";
		private static string BossTrackDishwasherFirstSkill = "DishwasherFirstSkill";
		private static string BossTrackDishwasherFirstSkillOver = "DishwasherFirstSkillOver";
		/// <summary>
		/// Time spent in the current state, reset to zero by every status assignment and compared
		/// against _delay.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		
		/// <summary>
		/// Seconds since Stay began; it keeps running through Wait so that WaitOver can align the
		/// finish with the skill track's loop.
		/// </summary>
		private float _currentEffectTime;
		/// <summary>
		/// Set by roundStop and never cleared here; Stay moves to Wait on the next update instead
		/// of switching inside the callback.
		/// </summary>
		private bool _needWait;
		private DishwasherFirstSkillStatus _status;
		
		public DishwasherFirstSkill()
		{
		}
		
		private DishwasherFirstSkillStatus status
		{ 
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Boss boss = this.unit as Boss;
				if (_status == DishwasherFirstSkillStatus.Prepare)
				{
					// setTrack returns the track's duration, which becomes the time Prepare lasts
					// before Stay.
					_delay = boss.setTrack(BossTrackDishwasherFirstSkillPrepare);
					_roundObject.start();
				}
				else if (_status == DishwasherFirstSkillStatus.Stay)
				{
					boss.track = BossTrackDishwasherFirstSkill;
					startEffect();
					_currentEffectTime = 0;
				}
				else if (_status == DishwasherFirstSkillStatus.WaitOver)
				{
					float delay = boss.getTrackAnimateDelay(boss.track);
					_delay = 0;
					if (checkUpdateTime())
					{
						// Pads to the next loop boundary: with a 0.8 s loop and 2.0 s of effect
						// time, Ceil(2.5) = 3 gives 2.4 - 2.0 = 0.4 s. Without the effect the
						// delay stays 0, so Over follows on the next update.
						_delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
					}
				}
				else if (_status == DishwasherFirstSkillStatus.Over)
				{
					_delay = boss.setTrack(BossTrackDishwasherFirstSkillOver);
					stopEffect();
				}
				
				_currentDelay = 0;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = DishwasherFirstSkillStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			// The round is advanced only in Prepare and Stay; from Wait onward it is no longer
			// updated.
			if (_status == DishwasherFirstSkillStatus.Prepare || _status == DishwasherFirstSkillStatus.Stay)
			{
				_roundObject.update(dt);
			}
			
			if (_status == DishwasherFirstSkillStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherFirstSkillStatus.Stay;
				}
			}
			else if (_status == DishwasherFirstSkillStatus.Stay)
			{
				_currentEffectTime += dt;
				
				if (_needWait)
				{
					status = DishwasherFirstSkillStatus.Wait;
				}
			}
			else if (_status == DishwasherFirstSkillStatus.Wait)
			{
				_currentEffectTime += dt;
				
				// Assumes all sunlights are done until one is found still alive; an empty list
				// therefore ends Wait at once.
				bool waitingDelete = true;
				foreach (Unit sunlight in _sunlights)
				{
					if (!sunlight.waitingDelete)
					{
						waitingDelete = false;
						break;
					}
				}
				if (waitingDelete)
				{
					status = DishwasherFirstSkillStatus.WaitOver;
				}
			}
			else if (_status == DishwasherFirstSkillStatus.WaitOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherFirstSkillStatus.Over;
				}
			}
			else if (_status == DishwasherFirstSkillStatus.Over)
			{
				_currentDelay += dt;
				
				if (_currentDelay >= _delay)
				{
					_normalOver = true;
				}
			}
		}
		
		public override void roundStop(RoundObject roundObject)
		{
			_needWait = true;
		}
	}
}
