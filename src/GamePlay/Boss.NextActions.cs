/*
 * Defines the boss's action state machine, where each method names the action that follows the one
 * in its name. The main loop is PrepareChase, Chase, Counter, then Dull and Chase again. After a
 * counter, transformation enters TransformChase then Transform, or RetransformChase then
 * Retransform, and both return to PrepareChase. Counter repeats itself while the counter manager
 * still has a unique skill queued.
 */
namespace GamePlay {
	public partial class Boss {
		public virtual string getPrepareChaseNextAction() {
			return BossAction.Chase;
		}
		public virtual string getChaseNextAction() {
			return BossAction.Counter;
		}
		public virtual string getTransformChaseNextAction() {
			return BossAction.Transform;
		}
		public virtual string getTransformNextAction() {
			return BossAction.PrepareChase;
		}
		public virtual string getRetransformChaseNextAction() {
			return BossAction.Retransform;
		}
		public virtual string getRetransformNextAction() {
			return BossAction.PrepareChase;
		}
		public virtual string getCounterNextAction() {
			// A pending unique skill takes priority: it is loaded as the next counter skill for
			// the current stage and Counter runs again, so Dull and transform wait until no unique
			// skill remains.
			var uniqueSkillConfig = counterMgr.getUniqueSkill();
			if(uniqueSkillConfig != null) {
				counterMgr.setNextSkill(uniqueSkillConfig.skill, stageString, uniqueSkillConfig.parameters);
				return BossAction.Counter;
			}
			if(otherData.BossIgnoreCounterTransform) {
				return BossAction.Dull;
			}
			var action = getTransformAction(0);
			if(action != null) {
				return action;
			}
			return BossAction.Dull;
		}
		public virtual string getDullNextAction() {
			return BossAction.Chase;
		}
		public virtual string getTransformAction() {
			return getTransformAction(0);
		}
		/// <summary>
		/// Returns null when no transform is requested or the current stage equals ignoreStage.
		/// Passing 0 ignores no stage, since stages start at 1. Stage 1 and every middle stage use
		/// TransformChase, and only the last stage of the chase manager uses RetransformChase.
		/// </summary>
		public virtual string getTransformAction(int ignoreStage) {
			if(!otherData.BossNeedTransform) {
				return null;
			}
			if(ignoreStage == stage) {
				return null;
			}
			if(stage == 1) {
				return BossAction.TransformChase;
			}
			if(stage == chaseMgr.maxStage) {
				return BossAction.RetransformChase;
			}
			return BossAction.TransformChase;
		}
	}//class
}//namespace
