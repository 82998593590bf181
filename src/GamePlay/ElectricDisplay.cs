/*
 * Plays a single hit spark for one unit. startWithUnit switches to Animate, which takes the spine
 * effect from the cache, places it just above the unit's node and plays "impact1" once. update
 * keeps the effect on the body centre and counts time. When the elapsed time reaches the
 * animation's length, the status becomes Over, the effect is detached and isDone turns true.
 */
using System.Collections.Generic;

using Spine;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 受伤电击特效表现
	/// </summary>
	public class ElectricDisplay : SkillInterval
	{
		private Spine.Unity.SkeletonAnimation _sa;
		private float _currentDelay;
		private float _delay;
		private bool _normalOver;
		private string _spineKey;
		private ElectricDisplayStatus _status;
		/// <summary>
		/// The setter does nothing when the value is unchanged; otherwise it restarts the delay
		/// timer, so each state is timed from its own entry.
		/// </summary>
		private ElectricDisplayStatus status
		{
			set
			{
				if (this._status == value)
				{
					return;
				}
				this._currentDelay = 0;
				this._status = value;
				if (this._status == ElectricDisplayStatus.Animate)
				{
					var sa = this.cacheMgr.getSkeletonAnimationForKey(this._spineKey);
					this.unit.node.parent.addChild(sa, this.unit.node.zOrder + 1);
					var e = sa.setAnimationForTrack(0, "impact1", false);
					this._delay = e.Animation.Duration;

					this._sa = sa;
					this._sa.visible = this.unit.visible;
				}
				else if (this._status == ElectricDisplayStatus.Over)
				{
					this._sa.removeFromParent();
					this._normalOver = true;
				}
			}
			get
			{
				return this._status;
			}
		}
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// Falls back to "eft_impact_46" when no spineKey is given.
			this._spineKey = DictionaryConvert.stringValue(parameters, "spineKey", "eft_impact_46");
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			this.status = ElectricDisplayStatus.Animate;
		}
		public override void update(float dt)
		{
			base.update(dt);
			if (this._sa != null)
			{
				this._sa.position = this.unit.getAnimateBodyCenter();
			}

			if (this._status == ElectricDisplayStatus.Animate)
			{
				this._currentDelay += dt;
				if (this._currentDelay >= this._delay)
				{
					this.status = ElectricDisplayStatus.Over;
				}
			}
		}
		public override void stop()
		{
			this._sa.removeFromParent();

			base.stop();
		}
		public override bool isDone()
		{
			return this._normalOver;
		}

		public override void updateVisible(bool visible)
		{
			// Calls from the owner override the visibility copied from the unit at start.
			this._sa.visible = visible;
		}
	}
}
