/*
 * Runs a two-state boss skill. Stay plays the skill track, or the angry variant once when the
 * boss's Angry flag is set, and runs the round object until it stops. StayOver then waits for the
 * current animation loop to end before finishing normally.
 */
using UnityEngine;

namespace GamePlay {
	public class VikingFirstSkill : VikingSkill {
		private float _currentDelay;
		private float _delay;
		private VikingFirstSkillStatus _status;

		private VikingFirstSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == VikingFirstSkillStatus.Stay) {
					string track = skillTrack;
					if (boss.getBoolFromOtherInfo ("Angry")) {
						// Clearing the flag makes the angry track apply to this use only.
						boss.setOtherInfo ("Angry", false);
						track = getSkillTrack ("Angry");
					}
					boss.setTrackByStatus (track);
					_roundObject.start ();
				} else if (_status == VikingFirstSkillStatus.StayOver) {
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					// _currentDelay is the time spent in Stay: 3.2 with a 1.5 loop gives 4.5 - 3.2
					// = 1.3 more.
					_delay = Mathf.Ceil (_currentDelay / animateDelay) * animateDelay - _currentDelay;
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			status = VikingFirstSkillStatus.Stay;
		}

		public override void update(float dt) {
			base.update (dt);
			if (_status == VikingFirstSkillStatus.Stay) {
				_currentDelay += dt;
				_roundObject.update (dt);
			} else if (_status == VikingFirstSkillStatus.StayOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void roundStop(RoundObject roundObject) {
			status = VikingFirstSkillStatus.StayOver;
		}
	}
}
