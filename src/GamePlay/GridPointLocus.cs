/*
 * Grid movement with no travel time: Prepare becomes Move, and startMove places the unit on
 * targetPos, reports arrival and switches to Stay in one call.
 */
using UnityEngine;

namespace GamePlay
{
	public class GridPointLocus : GridLocus
	{
		override protected GridLocusStatus status 
		{
			get
			{
				return base.status;
			}
			set
			{
				base.status = value;
				if (this.status == GridLocusStatus.Prepare)
				{
					this.status = GridLocusStatus.Move;
				}
			}
		}

		public GridPointLocus ()
		{
		}

		override protected void startMove()
		{
			base.startMove ();

			unit.setBodyPosition (targetPos);

			arriveNextLocation ();

			status = GridLocusStatus.Stay;
		}
	}
}
