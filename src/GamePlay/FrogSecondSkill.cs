/*
 * Runs a boss skill that fires a round and then moves along a path while partly stealthed. Prepare
 * plays its track for the returned duration. Stay starts the skill track, the round and the path.
 * When the round stops, the skill switches to Wait until the path is done, then WaitOver aligns
 * with the loop and Over plays the closing track before setting _normalOver. The path is updated
 * every frame in all states, and its start and stop callbacks toggle stealth on the boss.
 */
using System.Collections.Generic;
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class FrogSecondSkill : FrogSkill
	{
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Zeroed on entering Stay and advanced through Stay and Wait; it is the basis for the
		/// loop-boundary padding.
		/// </summary>
		private float _currentEffectTime;
		private FrogSecondSkillStatus _status;
		
		public FrogSecondSkill()
		{
		}
		
		private FrogSecondSkillStatus status
		{ 
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Boss boss = this.unit as Boss;
				if (_status == FrogSecondSkillStatus.Prepare)
				{
					// The returned track duration decides how long Prepare lasts.
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				}
				else if (_status == FrogSecondSkillStatus.Stay)
				{
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_currentEffectTime = 0;
					// The path starts in the same state change as the round, so the two run in
					// parallel during Stay.
					_pathObject.start();
				}
				else if (_status == FrogSecondSkillStatus.WaitOver)
				{
					float delay = boss.getTrackAnimateDelay(boss.track);
					// Padding to the loop boundary uses the time since the loop began in Stay.
					_delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
				}
				else if (_status == FrogSecondSkillStatus.Over)
				{
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				
				_currentDelay = 0;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = FrogSecondSkillStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			// Advanced before the state checks, so a path that finishes during Stay is already
			// done when Wait first checks it.
			_pathObject.update(dt);
			
			if (_status == FrogSecondSkillStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogSecondSkillStatus.Stay;
				}
			}
			else if (_status == FrogSecondSkillStatus.Stay)
			{
				_currentEffectTime += dt;
				_roundObject.update(dt);
			}
			else if (_status == FrogSecondSkillStatus.Wait)
			{
				_currentEffectTime += dt;
				if (_pathObject.isDone())
				{
					status = FrogSecondSkillStatus.WaitOver;
				}
			}
			else if (_status == FrogSecondSkillStatus.WaitOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = FrogSecondSkillStatus.Over;
				}
			}
			else if (_status == FrogSecondSkillStatus.Over)
			{
				_currentDelay += dt;
				
				if (_currentDelay >= _delay)
				{
					_normalOver = true;
				}
			}
		}
		
		public override void pathStart(Dictionary<string, object> pathObj)
		{
			Boss boss = this.unit as Boss;
			// Stealth level 0.5 lasts while the path runs; pathStop removes it.
			boss.addStealth(0.5f);
		}
		
		public override void pathStop()
		{
			Boss boss = this.unit as Boss;
			boss.removeStealth();
		}
		
		public override void roundStop(RoundObject roundObject)
		{
			// Wait keeps effect time running so that WaitOver can align with the loop.
			status = FrogSecondSkillStatus.Wait;
		}
		
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// The base class spawns the called enemies first, and the sound then plays only for
			// "call" bullets.
			base.createOtherBullet(bulletObj, key);
			if (key == "call")
			{
				soundManager.addSound("BossCounterFrog_5");
			}
		}
	}
}
