/*
 * Runs a looping boss attack with two working states. On start it enters Stay, plays the skill
 * track, starts the round and counts time. When the round reports it has stopped, StayOver waits
 * out the rest of the current animation loop and then sets _normalOver.
 */
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class FrogFirstSkill : FrogSkill
	{
		private float _currentDelay;
		private float _delay;
		private FrogFirstSkillStatus _status;
		
		public FrogFirstSkill()
		{
		}
		
		private FrogFirstSkillStatus status
		{ 
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Boss boss = this.unit as Boss;
				if (_status == FrogFirstSkillStatus.Stay)
				{
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
				}
				else if (_status == FrogFirstSkillStatus.StayOver)
				{
					float delay = boss.getTrackAnimateDelay(boss.track);
					// Uses _currentDelay before the setter resets it: after 1.3 s in Stay with a
					// 0.5 s loop, Ceil(2.6) = 3 gives 1.5 - 1.3 = 0.2 s.
					_delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
				}
				
				_currentDelay = 0;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = FrogFirstSkillStatus.Stay;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == FrogFirstSkillStatus.Stay)
			{
				_currentDelay += dt;
				_roundObject.update(dt);
			}
			else if (_status == FrogFirstSkillStatus.StayOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					_normalOver = true;
				}
			}
		}
		
		/// <summary>
		/// Called by the round when it stops; from then on the round is no longer updated.
		/// </summary>
		public override void roundStop(RoundObject roundObject)
		{
			status = FrogFirstSkillStatus.StayOver;
		}
	}
}
