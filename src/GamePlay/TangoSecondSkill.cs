/*
 * Spawns all of the skill's falling bullets when it starts, then holds the boss in its skill
 * animation until that animation's length has passed and marks the skill over. Bullets get
 * cumulative per-round prepare times, so later rounds wait longer. startWithUnit creates the
 * bullets before setting the status. The status setter resets the timer and reads the animation
 * length into _delay, so update only has to count time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class TangoSecondSkill : TangoSkill {
		private float _currentDelay;
		private float _delay;
		private TangoSecondSkillStatus _status;
		
		private TangoSecondSkillStatus status {
			get {
				return _status;
			}
			
			set {
				_status = value;
				_currentDelay = 0.0f;
				
				Boss boss = (Boss)unit;
				if (_status == TangoSecondSkillStatus.Stay) {
					_delay = boss.setTrackByStatus(skillTrack);
				}
			}
		}
		
		public TangoSecondSkill():base() {
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			createBullet();
			status = TangoSecondSkillStatus.Stay;
		}
		
		public override void update(float dt) {
			base.update(dt);
			if (_status == TangoSecondSkillStatus.Stay) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}
		
		private void createBullet() {
			Boss boss = (Boss)unit;
			float delay = 0.0f;
			foreach (Dictionary<string, object> roundObj in DictionaryConvert.listValue(_config, "round", null)) {
				// Delays add up across rounds. With round delays 0.5 and 0.3, the first round's
				// bullets get prepareTime 0.5 and the second round's get 0.8.
				delay += DictionaryConvert.floatValue(roundObj, "delay", 0.0f);
				foreach (string key in DictionaryConvert.listValue(roundObj, "bullet", null)) {
					Dictionary<string, object> bulletObj = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "bullet", null), key, null);
					Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
					
					float x = DictionaryConvert.floatValue(bulletObj, "x", 0.0f);
					float y = 1.1f;
					Vector3 point = boss.getRoomVec(x, y);
					
					parameters["point"] = point;
					updateBulletProperty(parameters, "drop");
					parameters["prepareTime"] = delay;
					unitMgr.createUnit(UnitGroup.Bullet, "TangoZBullet", parameters);
				}
			}
		}
	}
}
