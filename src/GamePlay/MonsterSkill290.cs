/*
 * Runs a monster skill that flies toward the hero with the base Toward locus and then follows the
 * hero while it attacks. The configured "offset" is sent as a follow offset, both during the
 * approach and in a FlyFollow locus started when Effect begins. A nested state machine then runs
 * Prepare for the PetSkill1 length, Attack for "stop.effectTime" while a bullet is spawned, and
 * Over for the PetSkill3 length, then sets Back. Item use is disabled between startWithUnit and
 * stop, and stop deletes the bullet if one is still held.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	// 熔岩龙
	public class MonsterSkill290 : MonsterToEnemyOnce {
		private float _currentDelay = 0;
		private float _delay = 0;
		
		private MonsterSkill290Status _status;
		
		/// <summary>
		/// A new value resets the timer and sets that state's duration; repeating the current value
		/// does nothing.
		/// </summary>
		private MonsterSkill290Status status {
			get {
				return _status;
			}
			set {
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0;
				Monster monster = (Monster)unit;
				if (_status == MonsterSkill290Status.Prepare) {
					_delay = monster.setTrack(MonsterTrack.PetSkill1);
				} else if (_status == MonsterSkill290Status.Attack) {
					monster.track = MonsterTrack.PetSkill2;
					Dictionary<string, object> stopConfig = DictionaryConvert.dictionaryValue(_config, "stop");
					// Attack lasts "effectTime" from the "stop" sub-dictionary of the config
					// rather than an animation length.
					_delay = DictionaryConvert.floatValue(stopConfig, "effectTime");
					createBullet();
				} else if (_status == MonsterSkill290Status.Over) {
					_delay = monster.setTrack(MonsterTrack.PetSkill3);
				}
			}
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}

		public override void stop() {
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			if (bullet != null) {
				bullet.deleteLater = true;
				bullet = null;
			}
			base.stop();
		}
		
		/// <summary>
		/// Only the nested status is checked here; the chain starts when playEffectAction sets
		/// Prepare.
		/// </summary>
		public override void update(float dt) {
			base.update(dt);
			if (_status == MonsterSkill290Status.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill290Status.Attack;
				}
			} else if (_status == MonsterSkill290Status.Attack) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill290Status.Over;
				}
			} else if (_status == MonsterSkill290Status.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					// After the PetSkill3 animation, control returns to the base class, which
					// flies the monster back.
					skillStatus = MonsterToEnemyOnceStatus.Back;
				}
			}
		}
		
		/// <summary>
		/// Shared by the base Toward locus and the FlyFollow locus; "delegate" routes arrival
		/// callbacks to this skill.
		/// </summary>
		protected override Dictionary<string, object> towardLocusConfig() {
			Dictionary<string, object> dic = new Dictionary<string, object> ();
			dic["speed"] = _moveSpeed;
			dic["delegate"] = this;
			Dictionary<string, object> followOffsetPoint = DictionaryConvert.dictionaryValue(_config, "offset");
			dic["followOffset"] = new Vector3(DictionaryConvert.floatValue(followOffsetPoint, "x"), DictionaryConvert.floatValue(followOffsetPoint, "y"));
			return dic;
		}

		protected override void playTowardAction() {
			base.playTowardAction();
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetMove;
		}
		
		protected override void playEffectAction() {
			base.playEffectAction();
			Monster monster = (Monster)unit;
			// base.playEffectAction removes the toward locus first, so this follow locus replaces
			// it.
			monster.triggerLocus(towardLocusConfig(), LocusType.FlyFollow);
			status = MonsterSkill290Status.Prepare;
		}
		
		protected override void playBackAction() {
			base.playBackAction();
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetMove;
		}
		
		private Bullet bullet;
		
		private void createBullet() {
			Monster monster = (Monster)unit;
			Vector3 point = monster.sa.getBonePosition(unit.baseNode, "shoot");
			Dictionary<string, object> parameters = DictionaryConvert.copy(_config);
			parameters["point"] = point;
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = "eft_petskills_19";
			// Held so stop can delete it if the skill ends early.
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterLavaDragonBullet", parameters) as Bullet;
		}
	}
}
