/*
 * A leave chase that tells group control to stop staying during Chase and leaves when
 * BossNeedLeave is set. On ExitPrepare it sends the boss along the configured polyline.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay {
	public class PolylineLeaveChase : LeaveChase {
		protected override LeaveChaseStatus status {
			get {
				return base.status;
			}
			set {
				base.status = value;
				if (_status == LeaveChaseStatus.Chase) {
					unit.otherData.BossGroupControlStopStay = true;
				} else if (_status == LeaveChaseStatus.ExitPrepare) {
					Boss aiBoss = (Boss)unit;
					aiBoss.removeCommunity();
					var location = ListConvert.copy(DictionaryConvert.listValue(_config, "location"));
					var start = ObjectConvert.toDictionary(location[0]);
					var startVec = aiBoss.getRoomLocationVec(start);
					// Prepends a point at the current x and the first point's room y, so the path
					// starts from where the boss is. location needs at least one entry.
					location.Insert(0, new Dictionary<string, object>{
						{"x", aiBoss.bodyCenter.x},
						{"y", startVec.y}
					});
					var data = new Dictionary<string, object>{
						{"location", location},
						{"speed", _speed},
					};
					unit.triggerFixNextFuncLocus(data, "PolylineLocus", true);
				}
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == LeaveChaseStatus.Chase && unit.otherData.BossNeedLeave) {
				this.status = LeaveChaseStatus.ExitPrepare;
			}
		}
	}
}
