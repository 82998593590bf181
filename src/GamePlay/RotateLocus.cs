/*
 * Spins a unit from a start angle. Units needing fixture updates have speed integrated into their
 * angle each frame; others get a body angular velocity whose angle is read back. A non-zero
 * radianLimit reports arrival once the swept angle reaches it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class RotateLocus:Locus
	{
		private float _startRadian;
		private float _radianLimit;
		private float _currentRadian;

		public RotateLocus ()
		{
		}

		override public void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_startRadian = parameters.floatValue("startRadian");
			_radianLimit = parameters.floatValue("radianLimit");
		}

		override public void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			this.unit.fixAngle(_startRadian);
			if(!this.unit.needUpdateFixture)
			{
				// In body mode the start angle is re-read from the unit after fixAngle, and the
				// angular velocity uses _speed without the speed rate.
				_startRadian = this.unit.radian;
				this.unit.updateAngularVelocity(_speed);
			}
			_currentRadian = _startRadian;
		}

		override public void update(float dt)
		{
			base.update(dt);

			if(unit.needUpdateFixture)
			{
				_currentRadian += speed * dt;
				unit.fixAngle (_currentRadian);
			}
			else
			{
				unit.fixAngleByBody();
				if(_speedDirty)
				{
					unit.updateAngularVelocity(_speed);
					_speedDirty = false;
				}
				_currentRadian = unit.radian;
			}

			if(FloatConvert.isZero(Mathf.Abs(_radianLimit)))
			{
				return;
			}

			// Start 0, limit 3.14 and speed 1 arrive after about 3.14 s. A negative limit counts
			// as its magnitude.
			if(Mathf.Abs(_currentRadian-_startRadian) >= Mathf.Abs(_radianLimit))
			{
				arriveTarget();
			}		
		}

		override public void stop()
		{
			if(!unit.needUpdateFixture)
			{
				unit.removeAngularVelocity();
			}
			base.stop();
		}

		override public void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);

			_startRadian = parameters.floatValue("startRadian");
			_radianLimit = parameters.floatValue("radianLimit");
		}


		
	}
}
