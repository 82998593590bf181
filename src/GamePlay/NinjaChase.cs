/*
 * A path chase that announces when movement starts and stops and restarts after a failed stop. It
 * ends the chase when the reached path point names a skill, as a counter, or when the boss needs
 * to transform.
 */
using System.Collections.Generic;

namespace GamePlay {
	public class NinjaChase : PathChase {
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_needCheckTransform = false;
			_needRecomputeSpeed = false;
		}

		protected override void startMoveSucc() {
			base.startMoveSucc();
			noticeCenter.Post("NinjaChaseStartMoveNotification", this.unit);
		}

		protected override bool checkStopMove() {
			bool result = base.checkStopMove();
			if (!result) {
				return result;
			}
			Boss aiBoss = (Boss)unit;
			string skillName = DictionaryConvert.stringValue(_pathObj, "skill");
			if (skillName != null) {
				aiBoss.counterMgr.setNextSkill(skillName, aiBoss.stageString);
				overType = BossChaseOverType.Counter;
			}
			// Checked after the skill, so a pending transform replaces Counter with Transform.
			if (aiBoss.otherData.BossNeedTransform) {
				overType = BossChaseOverType.Transform;
			}
			// Returns true only when an over type is set; otherwise movement goes on.
			if (overType > BossChaseOverType.None) {
				return true;
			}
			return false;
		}

		protected override void stopMoveSucc() {
			updatePathIndex();
			Boss aiBoss = (Boss)unit;
			var otherInfo = new Dictionary<string, object>();
			// A counter is triggered only when no transform is pending; the base stopMoveSucc is
			// not called.
			otherInfo["triggerCounter"] = !aiBoss.otherData.BossNeedTransform;
			noticeCenter.Post("NinjaChaseStopMoveNotification", this.unit, otherInfo);
		}

		protected override void stopMoveFail() {
			base.stopMoveFail();
			this.startMove();
		}
	}
}
