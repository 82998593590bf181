/*
 * Runs another TheSinger skill with the same five-step sequence as the other TheSinger skills. The
 * boss first plays its prepare animation for that animation's full length. It then plays the skill
 * animation while the round object runs, and spawns an alternating attack effect each time
 * _currentEffectDelay reaches _effectDelay. Once the round reports it has stopped, the skill
 * finishes the current loop and plays the over animation, then sets _normalOver.
 */
using UnityEngine;

namespace GamePlay {
	public class TheSingerSecondSkill : TheSingerSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private TheSingerSecondSkillStatus _status;
		private TheSingerSecondSkillStatus status {
			get {
				return _status;
			}
			
			set {
				_status = value;
				
				Boss boss = (Boss)unit;
				if (_status == TheSingerSecondSkillStatus.Prepare) {
					_delay = boss.setTrackByStatus(skillPrepareTrack);
				} else if (_status == TheSingerSecondSkillStatus.Stay) {
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_currentEffectTime = 0.0f;
					
					if (_damageDelay > 0.0f) {
						// Pattern damage stays off when damageDelay is zero or missing, so
						// TheSingerSkill never runs its hero timer for this skill.
						checkPatterns = true;
					}
				} else if (_status == TheSingerSecondSkillStatus.WaitOver) {
					float trackDelay = boss.getTrackAnimateDelay(boss.track);
					// Rounds the elapsed effect time up to whole loops of the current track. For
					// example, 4.2 seconds with a 2.0 loop waits 6.0 - 4.2 = 1.8 more.
					_delay = Mathf.Ceil(_currentEffectTime / trackDelay) * trackDelay - _currentEffectTime;
				} else if (_status == TheSingerSecondSkillStatus.Over) {
					_delay = boss.setTrackByStatus(skillOverTrack);
				}
				
				// Reset after the branch so every status, Stay included, starts its own timer from
				// zero.
				_currentDelay = 0.0f;
			}
		}
		
		public TheSingerSecondSkill():base() {
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			status = TheSingerSecondSkillStatus.Prepare;
		}
		
		public override void update(float dt) {
			base.update(dt);
			if (_status == TheSingerSecondSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSecondSkillStatus.Stay;
				}
			} else if (_status == TheSingerSecondSkillStatus.Stay) {
				_currentEffectTime += dt;
				_roundObject.update(dt);
				_currentEffectDelay += dt;
				if (_currentEffectDelay >= _effectDelay) {
					createAttackEffect();
					_currentEffectDelay = 0.0f;
				}
			} else if (_status == TheSingerSecondSkillStatus.Wait) {
				_currentEffectTime += dt;
				status = TheSingerSecondSkillStatus.WaitOver;
			} else if (_status == TheSingerSecondSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = TheSingerSecondSkillStatus.Over;
				}
			} else if (_status == TheSingerSecondSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = TheSingerSecondSkillStatus.Wait;
		}
	}
}
