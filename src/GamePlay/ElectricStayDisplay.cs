/*
 * Keeps a looping control effect on a hero's "d1" bone and hides it while any hide request is
 * outstanding. Two sources feed one counter: the unit's own visibility through updateVisible, and
 * a notification whose "show" flag lowers or raises the count. The effect is shown only when the
 * count is 0 or below. It never reports done, so the owner must call stop, which detaches the
 * effect and unregisters the notification.
 */
using System.Collections.Generic;

using Spine;

using UnityEngine;
using QuavoLin;

namespace GamePlay
{
	/// <summary>
	/// 被控制电击特效表现
	/// </summary>
	public class ElectricStayDisplay : SkillInterval
	{
		public static string ElectricStayDisplayNotification = "ElectricStayDisplayNotification";

		private Spine.Unity.SkeletonAnimation _sa;

		private int _invisibleCount;
		/// <summary>
		/// Example: the hero turns invisible (count 1) and a hide notification arrives (count 2). A
		/// show notification then brings the count to 1, so the effect stays hidden until the hero
		/// is visible again.
		/// </summary>
		private int invisibleCount
		{
			set
			{
				if (this._invisibleCount == value)
				{
					return;
				}
				this._invisibleCount = value;
				this.saVisible = this._invisibleCount <= 0;
			}
			get
			{
				return this._invisibleCount;
			}
		}
		private bool _saVisible;
		private bool saVisible
		{
			set
			{
				if (this._saVisible == value)
					return;
				this._saVisible = value;
				this._sa.visible = this._saVisible;
			}
			get
			{
				return this._saVisible;
			}
		}

		private bool _visible;
		/// <summary>
		/// Holds the last visibility reported by the unit, so repeated calls with the same value
		/// change the count only once.
		/// </summary>
		private bool visible
		{
			set
			{
				if (this._visible == value)
					return;
				this._visible = value;
				if (this._visible)
				{
					this.invisibleCount--;
				}
				else
				{
					this.invisibleCount++;
				}
			}
			get
			{
				return this._visible;
			}
		}
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._invisibleCount = 0;
			this._saVisible = true;
			this._visible = true;
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Positioning reads the Hero's skeleton both here and in update, so the unit must be a
			// Hero.
			var hero = this.unit as Hero;

			var sa = this.cacheMgr.getSkeletonAnimationForKey("eft_ammo_107");
			this.unit.node.parent.addChild(sa, this.unit.node.zOrder + 1);
			sa.setAnimationForTrack(0, "ammo3", true);
			this._sa = sa;
			this._sa.visible = this.saVisible;
			this._sa.position = hero.sa.getBonePosition(hero.node.parent, "d1");
			// A hero that is already invisible at start counts as one hide request.
			if (hero.status == HeroStatus.Invisible)
			{
				this.visible = false;
			}

			this.noticeCenter.Register(ElectricStayDisplay.ElectricStayDisplayNotification, this, (msg) =>
			 {
				 this.electricStayDisplay(msg);
			 });
		}
		public override void update(float dt)
		{
			base.update(dt);
			if (this._sa != null)
			{
				var hero = this.unit as Hero;
				this._sa.position = hero.sa.getBonePosition(hero.node.parent, "d1");
			}
		}
		public override void stop()
		{
			this._sa.removeFromParent();

			this.noticeCenter.RemoveRegister(ElectricStayDisplay.ElectricStayDisplayNotification, this, null);
			base.stop();
		}
		void electricStayDisplay(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			// The message is not filtered by source, so every active instance applies it.
			Dictionary<string, object> info = msg.UserInfo.toDictionary();
			var show = info.boolValue("show");
			if (show)
			{
				this.invisibleCount--;
			}
			else
			{
				this.invisibleCount++;
			}
		}
		public override bool isDone()
		{
			return false;
		}
		public override void updateVisible(bool visible)
		{
			this.visible = visible;
		}
	}
}
