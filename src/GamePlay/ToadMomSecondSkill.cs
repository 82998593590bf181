/*
 * Summons groups of mirror bullets. When every bullet in a group is waiting for deletion, it fires
 * shot bullets from above the space box, one for each group member that still has lives. Each
 * round callback builds one group from configured bullet keys, and updateStay checks the groups
 * during Stay and StayOver. After the round stops, the skill stays in StayOver until all groups
 * are resolved; then Repair finishes the current animation loop and Over plays the closing track.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class ToadMomSecondSkill : ToadMomSkill {
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Pending mirror-bullet groups, one list for each round callback. A group is removed once
		/// all of its units are waiting for deletion.
		/// </summary>
		private List<List<Unit>> _bullets;
		private float _currentEffectTime;
		private ToadMomSecondSkillStatus _status;
		private string BossTrackToadMomSecondSkillPrepare = "ToadMomSecondSkillPrepare";
		private string BossTrackToadMomSecondSkill = "ToadMomSecondSkill";
		private string BossTrackToadMomSecondSkillOver = "ToadMomSecondSkillOver";

		private ToadMomSecondSkillStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				Boss boss = (Boss)unit;
				if (_status == ToadMomSecondSkillStatus.Prepare) {
					_delay = boss.setTrack (BossTrackToadMomSecondSkillPrepare);
				} else if (_status == ToadMomSecondSkillStatus.Stay) {
					_roundObject.start ();
					boss.track = BossTrackToadMomSecondSkill;
					_currentEffectTime = 0f;
				} else if (_status == ToadMomSecondSkillStatus.StayOver) {
				} else if (_status == ToadMomSecondSkillStatus.Repair) {
					float animateDelay = boss.getTrackAnimateDelay (boss.track);
					_delay = Mathf.Ceil (_currentEffectTime / animateDelay) * animateDelay - _currentEffectTime;
				} else if (_status == ToadMomSecondSkillStatus.Over) {
					_delay = boss.setTrack (BossTrackToadMomSecondSkillOver);
				}
				_currentDelay = 0f;
			}
		}

		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize (parameters);
			_bullets = new List<List<Unit>> ();
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit (unit);
			status = ToadMomSecondSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update (dt);
			if (_status == ToadMomSecondSkillStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadMomSecondSkillStatus.Stay;
				}
			} else if (_status == ToadMomSecondSkillStatus.Stay) {
				_roundObject.update (dt);
				_currentEffectTime += dt;
			} else if (_status == ToadMomSecondSkillStatus.StayOver) {
				_currentEffectTime += dt;
				// StayOver lasts until updateStay has resolved every group.
				if (_bullets.Count == 0) {
					status = ToadMomSecondSkillStatus.Repair;
				}
			} else if (_status == ToadMomSecondSkillStatus.Repair) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ToadMomSecondSkillStatus.Over;
				}
			} else if (_status == ToadMomSecondSkillStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
			// Called on every update; it does nothing outside Stay and StayOver.
			updateStay (dt);
		}

		private void updateStay(float dt) {
			if (_status != ToadMomSecondSkillStatus.Stay && _status != ToadMomSecondSkillStatus.StayOver) {
				return;
			}
			// A group is resolved only when every unit is waiting for deletion. The first unit
			// still active stops the scan of that group, so count is only used for resolved
			// groups.
			for (int i = 0; i < _bullets.Count; i++) {
				List<Unit> us = _bullets[i];
				bool over = true;
				int count = 0;
				foreach (Unit unit in us) {
					if (!unit.waitingDelete) {
						over = false;
						break;
					}
					// Counts members that still have lives: three mirrors waiting for deletion,
					// one of them at zero lives, give count 2 and so two shot bullets.
					if (!unit.currentLives.isZero()) {
						count += 1;
					}
				}
				if (!over) {
					continue;
				}
				// The first unit's bullet config list defines the shot bullets for the whole
				// group.
				Unit u = us [0];
				createMirrorShotBullet (u.config.listValue ("bullet"), count);
				_bullets.RemoveAt (i);
				// Stepping back keeps the index on the element that slid into the removed slot.
				i--;
			}
		}

		public override void roundStop(RoundObject roundObject) {
			status = ToadMomSecondSkillStatus.StayOver;
		}

		public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject) {
			List<Unit> us = new List<Unit> ();
			// Each entry is a key into the bullet dictionary of the skill config, cast to string
			// by the foreach.
			foreach (string key in bulletObjs) {
				Dictionary<string, object> bulletObj = _config.dictionaryValue ("bullet").dictionaryValue (key);
				createMirrorBullet (bulletObj, us);
			}
			// Empty groups are skipped, because updateStay reads the first unit of each group.
			if (us.Count > 0) {
				_bullets.Add (us);
			}
			noticeCenter.Post ("Space57ExtraNodeUpdateNotification");
		}

		private void createMirrorBullet(Dictionary<string, object> bulletObj, List<Unit> us) {
			BattleData battleData = this.battleData;
			Rect spaceBox = battleData.spaceBox;
			Vector3 bossPoint = unit.position;
			List<object> locations = bulletObj.listValue ("location");
			for (int i = 0; i < locations.Count; i++) {
				Dictionary<string, object> location = locations[i].toDictionary();
				float x = location.floatValue ("x") * spaceBox.width;
				float y = location.floatValue ("y") * spaceBox.height;
				Dictionary<string, object> parameters = bulletObj.copy ();
				// Location fractions are scaled by the space size and offset from the boss: x 0.1
				// in a 20-wide box puts the mirror 2 units to the right of the boss.
				parameters ["point"] = new Vector3 (bossPoint.x + x, bossPoint.y + y);
				parameters ["index"] = i;
				updateBulletProperty (parameters);
				Unit u = unitMgr.createUnit (UnitGroup.Bullet, "ToadMomMirrorBullet", parameters);
				us.Add (u);
			}
		}

		private void createMirrorShotBullet(List<object> bulletObj, int count) {
			// A group whose first unit has no bullet list fires nothing, but it is still removed
			// by the caller.
			if (bulletObj == null) {
				return;
			}
			BattleData battleData = this.battleData;
			Rect spaceBox = battleData.spaceBox;
			// Shot bullets start at x 0, placed 1f.toMP() above the top of the space box.
			Vector3 bulletPoint = new Vector3 (0f, spaceBox.y + spaceBox.height + 1f.toMP ());
			for (int i = 0; i < count; i++) {
				// Configs repeat when count exceeds the list: with 2 configs and count 5, indices
				// 0, 1, 0, 1, 0 are used.
				Dictionary<string, object> parameters = bulletObj [i % bulletObj.Count].toDictionary ().copy ();
				parameters ["point"] = bulletPoint;
				updateBulletProperty (parameters);
				unitMgr.createUnit (UnitGroup.Bullet, "ToadMomMirrorShotBullet", parameters);
			}
		}
	}
}
