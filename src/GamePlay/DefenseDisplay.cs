/*
 * Maps the show and hide of this state onto two option values of a Boss; the unit must be a Boss,
 * or the casts throw.
 */
using UnityEngine;

namespace GamePlay
{
	public class DefenseDisplay:StateDisplay
	{
		public DefenseDisplay ()
		{

		}

		protected override void addStateDisplay ()
		{
			Boss boss = (Boss)unit;
			boss.updateOption (BossOption.Lv1Af);
		}

		protected override void removeStateDisplay ()
		{
			Boss boss = (Boss)unit;
			boss.updateOption (BossOption.Lv1Di);
		}
	}
}
