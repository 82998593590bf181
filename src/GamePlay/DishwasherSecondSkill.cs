/*
 * Follows the same Prepare, Stay, Wait, WaitOver and Over flow as the first dishwasher skill, and
 * adds a path object. The path starts on entering Stay and is advanced every frame in every state.
 * Wait ends only when every sunlight is marked for deletion and the path reports done. The status
 * setter does each state's entry work and zeroes _currentDelay, while update adds dt and switches
 * states when a delay runs out.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class DishwasherSecondSkill : DishwasherSkill
	{
		private static string BossTrackDishwasherSecondSkillPrepare = "DishwasherSecondSkillPrepare";
		private static string BossTrackDishwasherSecondSkill = "DishwasherSecondSkill";
		private static string BossTrackDishwasherSecondSkillOver = "DishwasherSecondSkillOver";
		private float _currentDelay;
		private float _delay;
		
		/// <summary>
		/// Accumulates through Stay and Wait, and is used only to compute the padding that WaitOver
		/// needs to reach the end of a loop.
		/// </summary>
		private float _currentEffectTime;
		/// <summary>
		/// Raised by roundStop; the switch to Wait happens on the following update.
		/// </summary>
		private bool _needWait;
		private DishwasherSecondSkillStatus _status;
		
		public DishwasherSecondSkill()
		{
		}
		
		private DishwasherSecondSkillStatus status
		{ 
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Boss boss = this.unit as Boss;
				if (_status == DishwasherSecondSkillStatus.Prepare)
				{
					_delay = boss.setTrack(BossTrackDishwasherSecondSkillPrepare);
					_roundObject.start();
				}
				else if (_status == DishwasherSecondSkillStatus.Stay)
				{
					boss.track = BossTrackDishwasherSecondSkill;
					// The path begins together with the looping skill track, after the prepare
					// animation has finished.
					_pathObject.start();
					startEffect();
					_currentEffectTime = 0;
				}
				else if (_status == DishwasherSecondSkillStatus.WaitOver)
				{
					float delay = boss.getTrackAnimateDelay(boss.track);
					_delay = 0;
					if (checkUpdateTime())
					{
						// Rounds the elapsed effect time up to a whole number of loops, e.g. a 0.5
						// s loop after 1.2 s gives 1.5 - 1.2 = 0.3 s. Without the effect the delay
						// is 0.
						_delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
					}
				}
				else if (_status == DishwasherSecondSkillStatus.Over)
				{
					_delay = boss.setTrack(BossTrackDishwasherSecondSkillOver);
					stopEffect();
				}
				
				_currentDelay = 0;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = DishwasherSecondSkillStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == DishwasherSecondSkillStatus.Prepare || _status == DishwasherSecondSkillStatus.Stay)
			{
				_roundObject.update(dt);
			}
			// Updated outside the status checks, so the path keeps moving in every state,
			// including before it is started.
			_pathObject.update(dt);
			
			if (_status == DishwasherSecondSkillStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherSecondSkillStatus.Stay;
				}
			}
			else if (_status == DishwasherSecondSkillStatus.Stay)
			{
				_currentEffectTime += dt;
				
				if (_needWait)
				{
					status = DishwasherSecondSkillStatus.Wait;
				}
			}
			else if (_status == DishwasherSecondSkillStatus.Wait)
			{
				_currentEffectTime += dt;
				
				bool waitingDelete = true;
				foreach (Unit sunlight in _sunlights)
				{
					if (!sunlight.waitingDelete)
					{
						waitingDelete = false;
						break;
					}
				}
				// Both conditions must hold: sunlights still alive or a path still running keep
				// the boss in Wait, with effect time still counting.
				if (waitingDelete && _pathObject.isDone())
				{
					status = DishwasherSecondSkillStatus.WaitOver;
				}
			}
			else if (_status == DishwasherSecondSkillStatus.WaitOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DishwasherSecondSkillStatus.Over;
				}
			}
			else if (_status == DishwasherSecondSkillStatus.Over)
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
