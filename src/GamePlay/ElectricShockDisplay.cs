/*
 * Shows a stun spark that loops "impact1" until a stop notification arrives whose source is this
 * unit. It then plays "impact2" once and reports done after that animation's length. startWithUnit
 * registers for the notification and attaches the effect next to the unit's node, and stop
 * detaches the effect and unregisters. resetElapsed switches back to the looping state.
 */
using System.Collections.Generic;

using Spine;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
	/// <summary>
	/// 眩晕电击特效表现，眩晕状态移除时，停止。
	/// </summary>
	public class ElectricShockDisplay : SkillInterval
	{
		public static string ElectricShockDisplayStopNotification = "ElectricShockDisplayStopNotification";

		private Spine.Unity.SkeletonAnimation _sa;
		private float _currentDelay;
		private float _delay;
		private bool _normalOver;
		private ElectricDisplayStatus _status;
		private ElectricDisplayStatus status
		{
			set
			{
				if (this._status == value)
				{
					return;
				}
				this._status = value;
				this._currentDelay = 0f;
				if (this._status == ElectricDisplayStatus.Animate)
				{
					// Resetting to the setup pose before each switch keeps bone state left by the
					// previous animation out of the new one.
					this._sa.skeleton.SetToSetupPose();
					this._sa.setAnimationForTrack(0, "impact1", true);
				}
				else if (this._status == ElectricDisplayStatus.Over)
				{
					this._sa.skeleton.SetToSetupPose();
					var e = this._sa.setAnimationForTrack(0, "impact2", false);
					this._delay = e.Animation.Duration;
				}
			}
			get
			{
				return this._status;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			noticeCenter.Register(ElectricShockDisplayStopNotification, this, (msg) =>
			 {
				 this.displayStop(msg);
			 });

			var sa = this.cacheMgr.getSkeletonAnimationForKey("eft_impact_47");
			this.unit.node.parent.addChild(sa, this.unit.node.zOrder + 1);
			this._sa = sa;
			this._sa.visible = this.unit.visible;
			this.status = ElectricDisplayStatus.Animate;
		}
		public override void update(float dt)
		{
			base.update(dt);

			// Once finished, the effect is no longer repositioned while it waits for stop.
			if (this._normalOver)
			{
				return;
			}

			if (this._sa != null)
			{
				this._sa.position = this.unit.getAnimateBodyCenter();
			}
			
			// Only the closing animation is timed; the looping phase lasts until displayStop is
			// called.
			if (this._status == ElectricDisplayStatus.Over)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this._normalOver = true;
				}
			}
		}
		public override void stop()
		{
			this._sa.removeFromParent();

			noticeCenter.RemoveRegister(ElectricShockDisplayStopNotification, this, null);

			base.stop();
		}
		public override bool isDone()
		{
			return this._normalOver;
		}
		public override void resetElapsed(Dictionary<string, object> parameters)
		{
			this.status = ElectricDisplayStatus.Animate;
		}
		public override void updateVisible(bool visible)
		{
			this._sa.visible = visible;
		}
		void displayStop(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			var fromUnit = msg.Source as Unit;
			// The notification goes to every registered instance, and only the one bound to the
			// posting unit ends.
			if (fromUnit == this.unit)
			{
				this.status = ElectricDisplayStatus.Over;
			}
		}
	}
}
