/*
 * Drives one TheSinger boss skill through Prepare, Stay, Wait, WaitOver and Over. Prepare and Over
 * each last as long as the animation the boss plays for them. Stay runs the round object and fires
 * an attack effect every _effectDelay. When a damage delay is configured, Stay also turns on the
 * pattern damage check in TheSingerSkill. roundStop ends Stay, and WaitOver lets the current skill
 * loop finish before the over animation plays.
 */
using UnityEngine;

namespace GamePlay {
	public class TheSingerFirstSkill : TheSingerSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private TheSingerFirstSkillStatus _status;
		private TheSingerFirstSkillStatus status {
			get {
				return _status;
			}
			
			set {
				_status = value;
				
				Boss boss = (Boss)unit;
				if (_status == TheSingerFirstSkillStatus.Prepare) {
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				} else if (_status == TheSingerFirstSkillStatus.Stay) {
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_currentEffectTime = 0.0f;
					
					if (_damageDelay > 0.0f) {
						checkPatterns = true;
					}
				} else if (_status == TheSingerFirstSkillStatus.WaitOver) {
					float trackDelay = boss.getTrackAnimateDelay(boss.track);
					// Gives the time left to the end of the current loop. For example, effect time
					// 2.5 with a 1.0 loop gives 3 - 2.5 = 0.5.
					_delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
				} else if (_status == TheSingerFirstSkillStatus.Over) {
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				
				_currentDelay = 0.0f;
			}
		}
		
		public TheSingerFirstSkill():base() {
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			status = TheSingerFirstSkillStatus.Prepare;
		}
		
		public override void update(float dt) {
			base.update(dt);
			if (_status == TheSingerFirstSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerFirstSkillStatus.Stay;
				}
			} else if (_status == TheSingerFirstSkillStatus.Stay) {
				_currentEffectTime += dt;
				_roundObject.update(dt);
				_currentEffectDelay += dt;
				if (_currentEffectDelay >= _effectDelay) {
					createAttackEffect();
					_currentEffectDelay = 0.0f;
				}
			} else if (_status == TheSingerFirstSkillStatus.Wait) {
				_currentEffectTime += dt;
				// Wait only adds this frame's time and moves straight on, so it lasts a single
				// update and its time counts toward the loop alignment.
				status = TheSingerFirstSkillStatus.WaitOver;
			} else if (_status == TheSingerFirstSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerFirstSkillStatus.Over;
				}
			} else if (_status == TheSingerFirstSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = TheSingerFirstSkillStatus.Wait;
		}
	}
}
