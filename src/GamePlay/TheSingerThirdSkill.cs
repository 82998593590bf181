/*
 * Runs the third TheSinger skill through the shared sequence. It prepares for the length of the
 * prepare animation, then in Stay runs the round object and emits attack effects at a fixed
 * interval. When a damage delay is configured, Stay also enables the hero pattern check. After
 * roundStop it passes through Wait for one update, aligns to the end of the current skill loop,
 * plays the over animation and then flags _normalOver.
 */
using UnityEngine;

namespace GamePlay {
	public class TheSingerThirdSkill : TheSingerSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private TheSingerThirdSkillStatus _status;
		private TheSingerThirdSkillStatus status {
			get {
				return _status;
			}
			
			set {
				_status = value;
				
				Boss boss = (Boss)unit;
				if (_status == TheSingerThirdSkillStatus.Prepare) {
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				} else if (_status == TheSingerThirdSkillStatus.Stay) {
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_currentEffectTime = 0.0f;
					
					if (_damageDelay > 0.0f) {
						// Damage checking turns on only when damageDelay is positive; once on, it
						// stays on until the skill stops.
						checkPatterns = true;
					}
				} else if (_status == TheSingerThirdSkillStatus.WaitOver) {
					float trackDelay = boss.getTrackAnimateDelay(boss.track);
					// Waits out the rest of the loop in progress. For example, 1.5 seconds of
					// effect with a 0.5 loop is an exact multiple, so the delay is zero.
					_delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
				} else if (_status == TheSingerThirdSkillStatus.Over) {
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				
				_currentDelay = 0.0f;
			}
		}
		
		public TheSingerThirdSkill():base() {
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			status = TheSingerThirdSkillStatus.Prepare;
		}
		
		public override void update(float dt) {
			base.update(dt);
			if (_status == TheSingerThirdSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerThirdSkillStatus.Stay;
				}
			} else if (_status == TheSingerThirdSkillStatus.Stay) {
				_currentEffectTime += dt;
				_roundObject.update(dt);
				_currentEffectDelay += dt;
				if (_currentEffectDelay >= _effectDelay) {
					createAttackEffect();
					_currentEffectDelay = 0.0f;
				}
			} else if (_status == TheSingerThirdSkillStatus.Wait) {
				_currentEffectTime += dt;
				// Moves to WaitOver during the same update that entered Wait, after adding this
				// frame's time.
				status = TheSingerThirdSkillStatus.WaitOver;
			} else if (_status == TheSingerThirdSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerThirdSkillStatus.Over;
				}
			} else if (_status == TheSingerThirdSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = TheSingerThirdSkillStatus.Wait;
		}
	}
}
