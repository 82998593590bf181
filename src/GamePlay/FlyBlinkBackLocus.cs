/*
 * Back locus that teleports the unit to its return point at start and finishes immediately.
 */
using UnityEngine;
namespace GamePlay
{
	public class FlyBlinkBackLocus : FlyBackLocus
	{
		public FlyBlinkBackLocus()
		{
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateSourceUnitToTargetVec();
		}
		
		public override bool isDone()
		{
			return true;
		}
	}
}
