/*
 * A leave chase that uses the rolling tracks wherever walk tracks would be used, including entry
 * and exit without their own animations. It turns on entry defense regardless of config.
 */
using Spine;
using UnityEngine;

namespace GamePlay {
	public class RollingLeaveChase : LeaveChase {
		protected override string getWalkPrepareTrack{
			get{
				return BossTrack.RollingPrepare;
			}
		}

		protected override string getWalkTrack{
			get{
				return BossTrack.Rolling;
			}
		}

		protected override string getWalkOverTrack{
			get{
				return BossTrack.RollingOver;
			}
		}

		protected override void updateChaseParamsFirstTime() {
			base.updateChaseParamsFirstTime();
			_ignoreHurtWhenEnter = true;
		}
	}
}
