/*
 * Curve bullet that deals repeated damage every 0.1 once it enters Attack, and picks between two
 * impact effects at random for each hit.
 */
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class HuskyWindBullet : HuskyLineBullet
	{
		public HuskyWindBullet()
		{
		}

		protected override HuskyLineBulletStatus status
		{
			get
			{
				return base.status;
			}
			set
			{
				base.status = value;
				// Prepare passes into Attack through this override, so these damage settings
				// already apply when the bullet is created.
				if(status == HuskyLineBulletStatus.Attack)
				{
					_damageObject.damageType = DamageType.multiple;
					_damageObject.damageFrequency = 0.1f;
				}
			}
		}

		protected override Spine.Unity.SkeletonAnimation playTriggerTargetDamageAnimate (Contact contact)
		{
			// A random value above zero chooses impact1; otherwise impact2 is used.
			_triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_79.impact1" : "eft_impact_79.impact2";
			return base.playTriggerTargetDamageAnimate (contact);
		}
	}
}
