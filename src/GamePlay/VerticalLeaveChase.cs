/*
 * A leave chase that starts a continuously updated Vertical locus at the chase speed on the first
 * Chase and removes it when ExitPrepare begins.
 */
using Spine;
using UnityEngine;

namespace GamePlay {
	public class VerticalLeaveChase : LeaveChase {
		protected override LeaveChaseStatus status {
			get {
				return base.status;
			}
			set {
				base.status = value;
				if (_status == LeaveChaseStatus.Chase) {
					if (this.firstTimeChase) {
						var data = DictionaryConvert.copy(_config);
						data["speed"] = _speed;
						data["continuousUpdate"] = true;
						unit.triggerFixNextFuncLocus(data, LocusType.Vertical);
					}
				} else if (_status == LeaveChaseStatus.ExitPrepare) {
					unit.removeFixNextFuncLocus();
				}
			}
		}
	}
}
