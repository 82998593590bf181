/*
 * Works out how a boss left battle and acts on it. The type is resolved lazily and cached: an
 * explicit exitType in otherData wins, then Win when maxHealth equals float.MaxValue, otherwise
 * Death. bossDeath queues the matching trigger function and, for non-Boss types while the battle
 * continues, tells the manage rule to remove the boss at most once.
 */
using UnityEngine;

namespace GamePlay {
	public class BossExitObject {
		private BossExitType _type;
		private bool _hasPostRemoveNotification;
		
		public Unit unit;
		
		public BossExitObject() {
			_type = BossExitType.None;
		}
		
		public BossExitObject(Unit unit) : this() {
			this.unit = unit;
		}

		public BossExitType type {
			get {
				// Once set to anything but None, the cached value is returned and unit data is no
				// longer consulted.
				if(_type != BossExitType.None) return _type;
				var exitType = unit.otherData.exitType;
				if(exitType != BossExitType.None) {
					_type = exitType;
					return _type;
				}
				var boss = unit as Boss;
				// Win applies only when maxHealth is within isZero's tolerance of float.MaxValue.
				var health = Mathf.Abs(boss.unitData.maxHealth - float.MaxValue);
				if(FloatConvert.isZero(health)) {
					_type = BossExitType.Win;
					return _type;
				}
				_type = BossExitType.Death;
				return _type;
			}
		}
		
		private void postNotification() {
			if(type == BossExitType.Death || type == BossExitType.Win || type == BossExitType.Fail) {
				var battleContinues = !this.unit.battleData.needStopBattle();
				var boss = (unit as Boss);
				var isMiniBoss = boss.getBasicType() != BossType.Boss;
				if(battleContinues && isMiniBoss) {
					postRemoveNotification();
				}
			}
		}
		
		public void postRemoveNotification() {
			// The flag keeps repeated calls from removing the boss twice.
			if(_hasPostRemoveNotification) return;
			if(unit.otherData.manageRule != null) {
				unit.otherData.manageRule.removeBoss(unit);
			}
			_hasPostRemoveNotification = true;
		}
		
		public void bossDeath() {
			string func = null;
			if(type == BossExitType.Death) {
				func = "triggerDeath";
			} else if(type == BossExitType.Win) {
				func = "triggerWin";
			} else if(type == BossExitType.Fail) {
				func = "triggerFail";
			}
			// Any other type leaves func null, which is still passed on.
			unit.addFixNextFunc(func);
			this.postNotification();
		}
	}
}
