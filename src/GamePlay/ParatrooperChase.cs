/*
 * A stage-move chase that moves the boss along a Paratrooper locus started on the first chase. It
 * switches to Stay once a counter check passes while the damage center is inside the area box.
 */
using UnityEngine;

namespace GamePlay {
	public class ParatrooperChase : StageMoveChase {
		private Rect _areaBox;

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			Boss aiBoss = (Boss)this.unit;
			_areaBox = aiBoss.getAreaBox();
		}

		protected override void updateMove(float dt) {
			var center = unit.damageCenter;
			// The counter check runs every frame, even outside the box, because it is evaluated
			// before Contains.
			bool checkCounter = this.checkTriggerCounter(dt);
			if (checkCounter && _areaBox.Contains(center)) {
				status = StageMoveChaseStatus.Stay;
			}
		}

		// ===========================================================
		// 	其他函数
		// ===========================================================
		protected override void updateChaseParamsFirstTime() {
			base.updateChaseParamsFirstTime();
			var data = DictionaryConvert.copy(_config);
			data["speed"] = _speed;
			data["continuousUpdate"] = true;
			unit.triggerFixNextFuncLocus(data, LocusType.Paratrooper);
		}
	}
}
