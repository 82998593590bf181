/*
 * Runs a Tango skill whose rounds and path move together. Entering Stay starts both the round and
 * path objects, and roundStop moves the skill to Wait. Wait lasts until the path object is done.
 * WaitOver then waits out the rest of the current animation loop before marking the skill over.
 * The path object is updated every frame, but the round object only during Stay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class TangoThirdSkill : TangoSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private TangoThirdSkillStatus _status;
		private TangoThirdSkillStatus status {
			get {
				return _status;
			}
			
			set {
				_status = value;
				_currentDelay = 0.0f;
				
				Boss boss = (Boss)unit;
				if (_status == TangoThirdSkillStatus.Stay) {
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_pathObject.start();
				} else if (_status == TangoThirdSkillStatus.WaitOver) {
					float trackDelay = boss.getTrackAnimateDelay(boss.track);
					// Gives the time left to the next loop boundary. With effect time 2.5 and a
					// loop of 1.0, ceil(2.5) is 3, so the delay is 0.5; an exact multiple gives
					// zero.
					_delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
				}
			}
		}
		
		public TangoThirdSkill():base() {
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			status = TangoThirdSkillStatus.Stay;
		}
		
		public override void update(float dt) {
			base.update(dt);
			_pathObject.update(dt);
			
			if (_status == TangoThirdSkillStatus.Stay) {
				_currentEffectTime += dt;
				_roundObject.update(dt);
			} else if (_status == TangoThirdSkillStatus.Wait) {
				_currentEffectTime += dt;
				if (_pathObject.isDone()) {
					status = TangoThirdSkillStatus.WaitOver;
				}
			} else if (_status == TangoThirdSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}
		
		/// <summary>
		/// Replaces TangoSkill's handling, so a "drop" key creates nothing here and only entries
		/// with no key become shot bullets.
		/// </summary>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
			if (key == null) {
				createShotBullet(bulletObj);
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = TangoThirdSkillStatus.Wait;
		}
	}
}
