/*
 * Moves a boss to its next stage while its transform track plays, or to a pending target stage
 * that also sets rage, then hands control on through the next action.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	
	public class Transform : SkillInterval
	{
		public Transform() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_normalOver = false;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			int nextStage = boss.stage + 0x1;
			// A nonzero BossTargetStage is consumed here and reset to 0, so it applies only once.
			if ((0 != boss.otherData.BossTargetStage)) {
				nextStage = boss.otherData.BossTargetStage;
				boss.otherData.BossTargetStage = 0;
				boss.isRage = true;
				_isRage = true;
			}
			_duration = boss.setTrackByStatus(Transform.BossTrackTransform);
			boss.updateOption(BossOption.IgAf);
			boss.removeLinearVelocity();
			boss.updateFaceToEnemy();
			boss.stage = nextStage;
			boss.skillManager.bossTransformStart(_isRage);
		}

		public override void update(float dt)
		{
			base.update(dt);
			// _elapsed comes from the base interval; the transform is done once it reaches the
			// track's duration.
			if ((_duration <= _elapsed)) {
				_normalOver = true;
			}
		}

		public override void stop()
		{
			Boss boss = this.unit as Boss;
			boss.updateOption(BossOption.IgDi);
			// The next action is taken only after a normal finish, while the skill manager is told
			// to stop either way.
			if (_normalOver) {
				boss.nextAction = boss.getTransformNextAction();
			}
			boss.skillManager.bossTransformStop(_isRage);
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		public override void getSkillInfo(Unit unit)
		{
			skillInfo = SingletonData<DataUtils>.Instance.bossNormalSkillInfo;
		}

		protected bool _normalOver;

		protected bool _isRage;

		public static string BossTrackTransform = "Transform";
	}
}
