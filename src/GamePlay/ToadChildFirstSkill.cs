/*
 * Runs a boss skill as a timed state machine. Prepare plays a prepare track and waits for the
 * length setTrack returns. Stay starts the round and path objects and plays the looped skill
 * track, and the round object's stop callback moves the skill to Wait until the path is done.
 * WaitOver then waits for the looped track to reach the end of its current cycle, and Over plays
 * the closing track before setting the normal-finish flag. The status setter does all entry work
 * and resets the timer, so update only counts time and switches states.
 */
using UnityEngine;

namespace GamePlay {
	public class ToadChildFirstSkill : ToadChildSkill {
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private ToadChildFirstSkillStatus _status;
		private string BossTrackToadChildFirstSkillPrepare = "ToadChildFirstSkillPrepare";
		private string BossTrackToadChildFirstSkill = "ToadChildFirstSkill";
		private string BossTrackToadChildFirstSkillOver = "ToadChildFirstSkillOver";

		private ToadChildFirstSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ToadChildFirstSkillStatus.Prepare) {
					_delay = boss.setTrack (BossTrackToadChildFirstSkillPrepare);
				} else if (_status == ToadChildFirstSkillStatus.Stay) {
					boss.track = BossTrackToadChildFirstSkill;
					_roundObject.start ();
					_pathObject.start ();
					_currentEffectTime = 0f;
				} else if (_status == ToadChildFirstSkillStatus.WaitOver) {
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					// This is the wait until the current loop of the looped track ends. With
					// effect time 2.3 and a 1.0 cycle, ceil gives 3.0, so the wait is 0.7; an
					// exact multiple gives 0.
					_delay = Mathf.Ceil (_currentEffectTime / animateDelay) * animateDelay - _currentEffectTime;
				} else if (_status == ToadChildFirstSkillStatus.Over) {
					_delay = boss.setTrack (BossTrackToadChildFirstSkillOver);
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			status = ToadChildFirstSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			// The path object is advanced in every state, while the round object is only updated
			// during Stay.
			_pathObject.update (dt);
			if (_status == ToadChildFirstSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadChildFirstSkillStatus.Stay;
				}
			} else if (_status == ToadChildFirstSkillStatus.Stay) {
				// Effect time keeps counting through Stay and Wait because WaitOver uses it to
				// line up with the loop cycle.
				_currentEffectTime += dt;
				_roundObject.update (dt);
			} else if (_status == ToadChildFirstSkillStatus.Wait) {
				_currentEffectTime += dt;
				if (_pathObject.isDone ()) {
					status = ToadChildFirstSkillStatus.WaitOver;
				}
			} else if (_status == ToadChildFirstSkillStatus.WaitOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadChildFirstSkillStatus.Over;
				}
			} else if (_status == ToadChildFirstSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		/// <summary>
		/// Called when the round object stops. This is the only way out of Stay, since update never
		/// changes the status in that state.
		/// </summary>
		public override void roundStop(RoundObject roundObject) {
			status = ToadChildFirstSkillStatus.Wait;
		}
	}
}
