/*
 * Runs a three-state boss skill in which each state plays a track and waits for the length
 * setTrack returns before moving on: Prepare, then Stay, then Over, which sets the normal-finish
 * flag. Entering Stay creates the base class's attached bullet and entering Over removes it, so on
 * a normal run the bullet exists only while the main skill track plays.
 */
using UnityEngine;

namespace GamePlay {
	public class ToadKnightFirstSkill : ToadKnightSkill {
		private float _currentDelay;
		private float _delay;
		private ToadKnightFirstSkillStatus _status;
		private string BossTrackToadKnightFirstSkillPrepare = "ToadKnightFirstSkillPrepare";
		private string BossTrackToadKnightFirstSkill = "ToadKnightFirstSkill";
		private string BossTrackToadKnightFirstSkillOver = "ToadKnightFirstSkillOver";

		private ToadKnightFirstSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ToadKnightFirstSkillStatus.Prepare) {
					_delay = boss.setTrack (BossTrackToadKnightFirstSkillPrepare);
				} else if (_status == ToadKnightFirstSkillStatus.Stay) {
					_delay = boss.setTrack (BossTrackToadKnightFirstSkill);
					createAttachBullet ();
				} else if (_status == ToadKnightFirstSkillStatus.Over) {
					_delay = boss.setTrack (BossTrackToadKnightFirstSkillOver);
					removeAttachBullet ();
				}
				// Each transition restarts the timer, so every state measures its own track length
				// from zero.
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			status = ToadKnightFirstSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			if (_status == ToadKnightFirstSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightFirstSkillStatus.Stay;
				}
			} else if (_status == ToadKnightFirstSkillStatus.Stay) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightFirstSkillStatus.Over;
				}
			} else if (_status == ToadKnightFirstSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}
	}
}
