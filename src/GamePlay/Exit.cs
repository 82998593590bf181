/*
 * Common exit skill: startWithUnit shows the boss, resets its direction, makes it kinematic and
 * stops it. For Boss-type or UI-controlling bosses it also pauses the prop rule timer until stop
 * resumes it.
 */
namespace GamePlay
{
	using UnityEngine;
	using Spine.Unity;
	
	public class Exit : SkillInterval
	{
		public Exit() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			boss.visible = true;
			boss.resetFixDirection();
			boss.bodyType = RigidbodyType2D.Kinematic;
			boss.currentLayer = UnitLayer.ControlBody;
			boss.removeLinearVelocity();
			BossType basicType = boss.getBasicType();
			BossData data = boss.data;
			bool controlUI = data.activateObj.controlUI;
			if (((basicType == BossType.Boss) || controlUI)) {
				_postNotification = true;
			}
			if (_postNotification) {
				noticeCenter.Post(PropRule.PropRulePauseUpdateTimeNotification, null);
			}
		}

		public override void stop()
		{
			// Resume is posted only when startWithUnit posted the pause, keeping the two paired.
			if (_postNotification) {
				noticeCenter.Post(PropRule.PropRuleResumeUpdateTimeNotification, null);
			}
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		private bool _postNotification;

		/// <summary>
		/// Protected so subclasses can end the interval.
		/// </summary>
		protected bool _normalOver;
	}
}
