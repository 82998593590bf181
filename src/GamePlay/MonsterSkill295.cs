/*
 * One-time companion skill built on MonsterToEnemyOnce. Prepare plays PetSkill1, and Toward jumps
 * straight to Effect. Effect hides the monster and spawns a MonsterReindeerBullet for 1.5 s. The
 * monster then reappears, and Back snaps it home and waits out PetSkill3 before Over. Item use in
 * the skill box is off from start until stop.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	public class MonsterSkill295 : MonsterToEnemyOnce {
		private float _currentDelay = 0;
		private float _delay = 0;
		
		private MonsterSkill295Status _status;
		
		private MonsterSkill295Status status {
			get {
				return _status;
			}
			set {
				// A repeated assignment is ignored, so createBullet runs once each time Attack is
				// entered.
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0;
				Monster monster = (Monster)unit;
				if (_status == MonsterSkill295Status.Attack) {
					// The reindeer stays hidden for 1.5 s while its bullet plays.
					monster.visible = false;
					_delay = 1.5f;
					createBullet();
				} else if (_status == MonsterSkill295Status.Over) {
					// Visibility comes back before Back, which teleports and plays PetSkill3.
					monster.visible = true;
					skillStatus = MonsterToEnemyOnceStatus.Back;
				}
			}
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			// Turned back on in stop, before base.stop runs.
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}

		public override void stop() {
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			base.stop();
		}
		
		public override void update(float dt) {
			base.update(dt);
			// The Attack timer runs only while the base skill is in Effect.
			if (skillStatus == MonsterToEnemyOnceStatus.Effect) {
				if (_status == MonsterSkill295Status.Attack) {
					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						status = MonsterSkill295Status.Over;
					}
				}
			} else if (skillStatus == MonsterToEnemyOnceStatus.Back) {
				_currentSkillDelay += dt;
				// Once _currentSkillDelay reaches _skillDelay, the skill ends with Over.
				if (_currentSkillDelay >= _skillDelay) {
					skillStatus = MonsterToEnemyOnceStatus.Over;
				}
			}
		}
		
		protected override void playPrepareAction() {
			Monster monster = (Monster)unit;
			monster.isFollow = false;
			monster.node.rotation = 0;
			monster.removeLinearVelocity();
			// _skillDelay takes the value setTrack returns for PetSkill1.
			_skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
		}

		protected override void playTowardAction() {
			// There is no approach: the skill attacks from where it stands.
			skillStatus = MonsterToEnemyOnceStatus.Effect;
		}

		protected override void playEffectAction() {
			base.playEffectAction();
			status = MonsterSkill295Status.Attack;
		}
		
		protected override void playBackAction() {
			Monster monster = (Monster)unit;
			// The companion returns by snapping to its back position. The Back timer uses the
			// PetSkill3 length.
			monster.setBodyPosition(monster.getBackTargetVec());
			monster.removeLinearVelocity();
			_skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
		}
		
		private void createBullet() {
			Monster monster = (Monster)unit;
			Dictionary<string, object> parameters = DictionaryConvert.copy(_config);
			parameters["point"] = monster.position;
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = monster.spineKey;
			// The bullet plays the fixed petmode_atk1_2 track on the monster's own spine key.
			parameters["track"] = "petmode_atk1_2";
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterReindeerBullet", parameters);
		}
	}
}
