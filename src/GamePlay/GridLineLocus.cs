/*
 * Moves a unit in a straight line from startPos to targetPos over time, snapping each interpolated
 * point to a grid cell before placing the body. Entering Prepare jumps straight to Check, and
 * arriving switches to Stay.
 */
using UnityEngine;

namespace GamePlay
{
	public class GridLineLocus : GridLocus
	{
		private delegate void updateByDelay(float dt, float delay);

		private Vector3 currentPos;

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
					this.status = GridLocusStatus.Check;
				}
			}
		}

		public GridLineLocus ()
		{
		}

		override protected void startMove()
		{
			base.startMove ();

			_currentDelay = 0;
			// Travel time is distance divided by speed, so distance 4 at speed 2 gives 2 s. A zero
			// speed or zero result becomes Epsilon, which keeps updateMove's division finite and
			// makes arrival happen on the first update with a positive dt.
			_delay = FloatConvert.isZero(_speed) ? 0 : FloatConvert.toDP(Vector3.Distance(startPos, targetPos)) / _speed;
			if (FloatConvert.isZero(_delay)) {
				_delay = Mathf.Epsilon;
			}

			float angle = Vector3Convert.radian(startPos, targetPos);
			unit.fixAngle(angle);
		}

		override protected void updateMove(float dt)
		{
			_currentDelay += dt;
			float scale = Mathf.Clamp01(_currentDelay / _delay);
			currentPos = startPos + (targetPos - startPos) * scale;
			Vector3 grid = getGridAtPoint(currentPos);
			unit.setBodyPosition(grid);
			if (_currentDelay >= _delay) 
			{
				arriveNextLocation();
				status = GridLocusStatus.Stay;
			}
		}
	}
}
