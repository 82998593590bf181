/*
 * Drives a dash attack. The boss faces its current enemy, aims at that enemy's damage centre and
 * dashes along a line locus until a space-contact notification reports a side it was not touching
 * at the start. After that it finishes the current dash loop, plays an over track, holds a stay
 * track for a configured time and finishes one more loop before ending. A per-boss use counter
 * kept in other info can mark the dash as a leaving one; then contacts are ignored and the boss
 * suicides once outside its leave box.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay {
	public class ToadKnightSecondSkill : ToadKnightSkill {
		private float _currentDelay;
		private float _delay;
		private Vector3 _targetVec;
		/// <summary>
		/// Set when this use reaches the configured count. Contacts are then ignored, so the dash
		/// continues until the boss leaves its box.
		/// </summary>
		private bool _needLeave;
		/// <summary>
		/// Holds the sides the boss was not touching when the skill started; only a contact on one
		/// of these ends the dash.
		/// </summary>
		private List<string> _contactKeys;
		private ToadKnightSecondSkillStatus _status;
		private string BossTrackToadKnightSecondSkillPrepare = "ToadKnightSecondSkillPrepare";
		private string BossTrackToadKnightSecondSkill = "ToadKnightSecondSkill";
		private string BossTrackToadKnightSecondSkillOver = "ToadKnightSecondSkillOver";
		private string BossTrackToadKnightSecondSkillStay = "ToadKnightSecondSkillStay";
		private string BossTrackToadKnightSecondSkillStayOver = "ToadKnightSecondSkillStayOver";

		private ToadKnightSecondSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ToadKnightSecondSkillStatus.Prepare) {
					Unit target = boss.getCurrentEnemy ();
					boss.updateFaceToTarget (target);
					boss.removeLinearVelocity ();
					_delay = boss.setTrack (BossTrackToadKnightSecondSkillPrepare);
					_targetVec = target.damageCenter;
					startRotate (0.1f, _targetVec, unit);
					// Raised on entering Prepare and lowered on entering DashStay.
					boss.presolveContactEnemyCount++;
				} else if (_status == ToadKnightSecondSkillStatus.Dash) {
					boss.track = BossTrackToadKnightSecondSkill;
					// The target position captured in Prepare is passed through the config, so the
					// dash heads to where the enemy was then, not where it is now.
					_config ["targetVec"] = _targetVec;
					boss.triggerFixNextFuncLocus (_config, LocusType.Line, false, "Locus", false, false);
					createAttachBullet ();
				} else if (_status == ToadKnightSecondSkillStatus.DashStay) {
					boss.removeFixNextFuncLocus ();
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					// _currentDelay still holds the time spent dashing here, because the setter
					// resets it only at its end. The delay rounds up to the end of the current
					// animation loop.
					_delay = Mathf.Ceil (_currentDelay / animateDelay) * animateDelay - _currentDelay;
					stopRotate (0.1f);
					boss.presolveContactEnemyCount--;
					removeAttachBullet ();
				} else if (_status == ToadKnightSecondSkillStatus.DashOver) {
					_delay = boss.setTrack (BossTrackToadKnightSecondSkillOver);
				} else if (_status == ToadKnightSecondSkillStatus.Stay) {
					boss.track = BossTrackToadKnightSecondSkillStay;
					// A missing stayTime gives 0, so StayOver follows on the next update.
					_delay = _config.floatValue ("stayTime", 0f);
				} else if (_status == ToadKnightSecondSkillStatus.StayOver) {
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					_delay = Mathf.Ceil (_currentDelay / animateDelay) * animateDelay - _currentDelay;
				}
				_currentDelay = 0f;
			}
		}

		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize (parameters);
			_needLeave = false;
			_contactKeys = new List<string> ();
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			Boss boss = (Boss)this.unit;
			string toadKnightSecondSkillCountKey = "ToadKnightSecondSkillCount";
			// The count persists on the boss across uses. With count 3 in the config, the third
			// and later uses set _needLeave; a missing count makes every use a leaving one.
			int toadKnightSecondSkillCount = boss.getIntFromOtherInfo (toadKnightSecondSkillCountKey) + 1;
			boss.setOtherInfo (toadKnightSecondSkillCountKey, toadKnightSecondSkillCount);
			_needLeave = toadKnightSecondSkillCount >= _config.intValue ("count", 0);
			// A zero contact count marks a side as free at the start. Sides already touched are
			// left out, so touching them again does not end the dash.
			if (boss.numSpaceBSContacts == 0) {
				_contactKeys.Add (Lowercase.Bottom);
			}
			if (boss.numSpaceTSContacts == 0) {
				_contactKeys.Add (Lowercase.Top);
			}
			if (boss.numSpaceLSContacts == 0) {
				_contactKeys.Add (Lowercase.Left);
			}
			if (boss.numSpaceRSContacts == 0) {
				_contactKeys.Add (Lowercase.Right);
			}
			// Registered here and removed in stop, so contacts are only handled while the skill is
			// running.
			noticeCenter.Register ("ToadKnightAttackBulletContactSpaceNotification", this, (NotificationMessage msg) => {
				contactSpace (msg);
			});
			status = ToadKnightSecondSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			if (_status == ToadKnightSecondSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightSecondSkillStatus.Dash;
				}
			} else if (_status == ToadKnightSecondSkillStatus.Dash) {
				_currentDelay += dt;
				Vector3 vec = unit.damageCenter;
				// Dash has no timer exit. It ends either through a contact notification or here,
				// once the damage centre is outside the leave box.
				if (!unit.leaveBox.Contains(vec)) {
					((Boss)unit).suicide ();
					_normalOver = true;
				}
			} else if (_status == ToadKnightSecondSkillStatus.DashStay) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightSecondSkillStatus.DashOver;
				}
			} else if (_status == ToadKnightSecondSkillStatus.DashOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightSecondSkillStatus.Stay;
				}
			} else if (_status == ToadKnightSecondSkillStatus.Stay) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadKnightSecondSkillStatus.StayOver;
				}
			} else if (_status == ToadKnightSecondSkillStatus.StayOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		public override void stop() {
			if (_normalOver) {
				// Only after a normal finish is the stay-over track set as the unit's dull track.
				unit.otherData.BossDullTracks = new string[]{ BossTrackToadKnightSecondSkillStayOver };
			}
			noticeCenter.RemoveRegister ("ToadKnightAttackBulletContactSpaceNotification", this);
			base.stop();
		}

		private void contactSpace(NotificationMessage msg) {
			// Notifications whose source is another unit are ignored.
			if (unit != msg.Source as Unit) {
				return;
			}
			if (_needLeave) {
				return;
			}
			if (_status == ToadKnightSecondSkillStatus.Dash) {
				string key = msg.UserInfo.toString ();
				if (_contactKeys.Contains (key)) {
					status = ToadKnightSecondSkillStatus.DashStay;
				}
			}
		}
	}
}
