/*
 * Curve bullet that deals repeated damage every 0.5 once it enters Attack, and shows one of three
 * "ratContact" effects on each unit it hits.
 */
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class HuskyShadowBullet : HuskyLineBullet
	{
		public HuskyShadowBullet()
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
				// This is checked after the base setter, so it also applies when the base setter
				// enters Attack from Prepare.
				if(status == HuskyLineBulletStatus.Attack)
				{
					_damageObject.damageType = DamageType.multiple;
					_damageObject.damageFrequency = 0.5f;
				}
			}
		}

		public override void triggerTargetDamageByContact (Unit unit, Contact contact)
		{
			base.triggerTargetDamageByContact (unit, contact);
			// The effect key ends in 1 plus the random index from IntConvert.toWDRandomIndex(3).
			string key = "ratContact" + (1 + IntConvert.toWDRandomIndex(3));
			unit.triggerSkillEffectDisplay(key);
		}

	}
}
