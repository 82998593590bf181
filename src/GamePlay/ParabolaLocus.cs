/*
 * Moves a unit along a parabola through startVec, vertex and targetVec. The body gets a constant
 * horizontal velocity. Each update recomputes y from the current x, faces along the curve's slope,
 * and reports arrival near checkTargetVec.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class ParabolaLocus:Locus
	{
		private Vector3 _vertex;
		private Vector3 _targetVec;
		private Vector3 _startVec;
		private float _a;
		private float _b;
		private float _c;
		private float _moveTime;

		private Vector3 _checkTargetVec;

		public ParabolaLocus ()
		{
		}

		override public void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_startVec = parameters.vector3Value("startVec");
			_targetVec = parameters.vector3Value("targetVec");
			_vertex = parameters.vector3Value("vertex");
			_moveTime = parameters.floatValue("moveTime");
			_checkTargetVec = parameters.vector3Value("checkTargetVec");
		}

		/// <summary>
		/// Starts with the unit.
		/// </summary>
		/// <param name="unit">Unit.</param>
		override public void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateParabolaParams();
		}

		/// <summary>
		/// Update the specified dt.
		/// </summary>
		/// <param name="dt">Dt.</param>
		override public void update(float dt)
		{
			base.update(dt);

			Vector3 unitVec = unit.bodyCenter;
			float unitVecX = unitVec.x;
			// y = a·x² + b·x + c replaces whatever vertical position physics produced.
			float unitVecY = _a*unitVecX*unitVecX+_b*unitVecX+_c;
			unit.setBodyPosition(new Vector3(unitVecX, unitVecY));
			
			float angle = Mathf.Atan(Vector3Convert.getParabolaSlope(_a, _b, unitVecX));
			// Atan only yields angles within ±π/2, so leftward travel adds π to face backwards
			// along the curve.
			if(_targetVec.x < _startVec.x)
			{
				angle += FC.PI;
			}
			unit.fixAngle(angle);
			// Arrival is tested against checkTargetVec, which may differ from targetVec, within
			// toMP(0.5).
			if(Vector3Convert.similar(unit.bodyCenter, _checkTargetVec, FloatConvert.toMP(0.5f)))
			{
				arriveTarget();
			}
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		override public void stop()
		{
			unit.removeLinearVelocity();
			base.stop();
		}

		/// <summary>
		/// Updates the parabola parameters.
		/// </summary>
		private void updateParabolaParams()
		{
			ParabolaData parabolaData = Vector3Convert.getParabolaConfig(_vertex, _startVec, _targetVec);
			_a = parabolaData.a;
			_b = parabolaData.b;
			_c = parabolaData.c;

			// Covers the horizontal span in moveTime: start x 0, target x 10 and moveTime 2 give 5
			// per second.
			unit.updateLinearVelocity(new Vector3((_targetVec.x - _startVec.x) / _moveTime, 0));
		}

		override public void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);

			_startVec = parameters.vector3Value("startVec");
			_targetVec = parameters.vector3Value("targetVec");
			_vertex = parameters.vector3Value("vertex");
			_moveTime = parameters.floatValue("moveTime");
			_checkTargetVec = parameters.vector3Value("checkTargetVec");

			updateParabolaParams();
		}
	}
}
