/*
 * Makes a Boss stealthy while the state is shown, using "opacityRate" (0.5 if missing), and
 * removes stealth when it is hidden. The unit must be a Boss for the casts to succeed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class StealthDisplay:StateDisplay
	{

		float _opacityRate;	// 透明度

		public StealthDisplay ()
		{

		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_opacityRate = parameters.floatValue ("opacityRate", 0.5f);
		}

		protected override void addStateDisplay ()
		{
			Boss boss = (Boss)unit;
			boss.addStealth (_opacityRate);
		}

		protected override void removeStateDisplay ()
		{
			Boss boss = (Boss)unit;
			boss.removeStealth ();
		}
	}
}
