/*
 * A path chase whose walk track becomes a jump after an earlier run. stop stores needJump as true
 * on the unit, every-time setup reads it into _needJump, and first-time setup resets it to false.
 */
using System.Collections.Generic;

namespace GamePlay {
	public class MiredWitchChase : PathChase {
		private bool _needJump = false;
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_needRecomputeSpeed = false;
		}
		public override void stop() {
			unit.setOtherInfo("needJump", true);
			base.stop();
		}
		protected override float getCheckDistance() {
			return 0.5f;
		}
		// ===========================================================
		// 	override取值
		// ===========================================================
		protected override string getWalkTrack {
			get {
				string result = base.getWalkTrack;
				// _needJump is refreshed in updateChaseParamsEveryTime, so the track follows the
				// unit's stored value.
				if (_needJump) {
					result = ((Boss)unit).getTrackByStatus(BossTrack.WalkJump);
				}
				return result;
			}
		}

		// ===========================================================
		// 	override
		// ===========================================================
		protected override void updateChaseParamsFirstTime() {
			base.updateChaseParamsFirstTime();
			unit.setOtherInfo("needJump", false);
		}

		protected override void updateChaseParamsEveryTime() {
			base.updateChaseParamsEveryTime();
			_needJump = unit.getBoolFromOtherInfo("needJump");
		}
	}
}
