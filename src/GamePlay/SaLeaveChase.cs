/*
 * A leave chase whose entry follows an SaPath locus. It passes itself to the locus as the
 * delegate, counts EnterPrepare time with no deadline, and moves to Enter when arriveTarget runs.
 */
using Spine;
using UnityEngine;

namespace GamePlay {
	public class SaLeaveChase : LeaveChase {
		protected override void updateEnterPrepare(float dt) {
			_currentDelay += dt;
		}

		protected override void playEnterPrepareAction() {
			_config["delegate"] = this;
			unit.triggerFixNextFuncLocus(_config, LocusType.SaPath, false);
		}

		// ===========================================================
		// 	delegate实现
		// ===========================================================
		private void arriveTarget(Skill skill) {
			this.status = LeaveChaseStatus.Enter;
		}
	}
}
