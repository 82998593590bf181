/*
 * Wind bullet that keeps the base S-line behaviour but switches to continuous damage once its
 * parts are built.
 */
using UnityEngine;

namespace GamePlay
{
	public class HuskySLineWindBullet : MonsterSLineBullet
	{
		public HuskySLineWindBullet()
		{
		}

		protected override void createExtraParts ()
		{
			base.createExtraParts ();
			_damageObject.damageType = DamageType.Continue;
		}
	}
}
