/*
 * Runs a boss skill in step with a ship display through notifications. Entering Prepare plays the
 * prepare track, or the ship variant once when CallShip is set, and posts a ship-in notification.
 * After the prepare delay, PrepareOver plays the skill track until the display's ship-shot
 * notification moves the skill to Stay, which runs the round object. When the round stops, the
 * skill waits in StayOver for the ship-disappear notification, then Over plays the closing track
 * and ends. Handlers are registered in startWithUnit and removed in stop.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay {
	public class VikingSecondSkill : VikingSkill {
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Set by the ship-disappear notification. If it arrives before StayOver, it is acted on as
		/// soon as StayOver is reached.
		/// </summary>
		private bool _shotAnimeOver;
		private VikingSecondSkillStatus _status;

		private VikingSecondSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == VikingSecondSkillStatus.Prepare) {
					string track = skillPrepareTrack;
					bool callShip = unit.getBoolFromOtherInfo ("CallShip");
					if (callShip) {
						unit.setOtherInfo ("CallShip", false);
						track = getSkillTrack ("ShipPrepare");
					}
					_delay = boss.setTrackByStatus (track);
					// The payload carries this skill's name and whether the ship variant was used.
					noticeCenter.Post (VikingDisplay.VikingDisplayShipInNotification, unit, new Dictionary<string, object> () { {"className", name}, {"callShip", callShip} });
				} else if (_status == VikingSecondSkillStatus.PrepareOver) {
					// PrepareOver has no timer; it lasts until shipShot sets Stay.
					boss.setTrackByStatus (skillTrack);
				} else if (_status == VikingSecondSkillStatus.Stay) {
					boss.setTrackByStatus (skillTrack);
					_roundObject.start ();
				} else if (_status == VikingSecondSkillStatus.StayOver) {
				} else if (_status == VikingSecondSkillStatus.Over) {
					_delay = boss.setTrackByStatus (skillOverTrack);
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			_shotAnimeOver = false;
			noticeCenter.Register (VikingDisplay.VikingDisplayShipShotNotification, this, (NotificationMessage msg) => {
				shipShot(msg);
			});
			noticeCenter.Register (VikingDisplay.VikingDisplayShipDisappearNotification, this, (NotificationMessage msg) => {
				shipDisappear(msg);
			});
			status = VikingSecondSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			if (_status == VikingSecondSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = VikingSecondSkillStatus.PrepareOver;
				}
			} else if (_status == VikingSecondSkillStatus.Stay) {
				_currentDelay += dt;
				_roundObject.update (dt);
			} else if (_status == VikingSecondSkillStatus.StayOver) {
				if (_shotAnimeOver) {
					status = VikingSecondSkillStatus.Over;
				}
			} else if (_status == VikingSecondSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void stop() {
			noticeCenter.RemoveRegister (VikingDisplay.VikingDisplayShipShotNotification, this);
			noticeCenter.RemoveRegister (VikingDisplay.VikingDisplayShipDisappearNotification, this);
			base.stop();
		}

		public override void roundStop(RoundObject roundObject) {
			status = VikingSecondSkillStatus.StayOver;
		}

		private void shipShot(NotificationMessage msg) {
			// Ship notifications whose source is another unit are ignored.
			if (unit != msg.Source as Unit) {
				return;
			}
			status = VikingSecondSkillStatus.Stay;
		}

		private void shipDisappear(NotificationMessage msg) {
			if (unit != msg.Source as Unit) {
				return;
			}
			_shotAnimeOver = true;
		}
	}
}
