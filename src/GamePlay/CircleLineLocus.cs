/*
 * Moves the unit in a circle around a centre point that itself drifts in a straight line. The
 * centre, the drift direction, the orbit radius and the starting phase are all set by
 * updateParams. updateParams runs when the unit starts and again whenever resetElapsed supplies
 * new parameters. Each update first shifts the centre and then places the body on the circle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class CircleLineLocus:Locus
	{

		Vector3 _center;
		float _cos;
		float _sin;
		float _currentRadian;
		float _radianSpeed;
		float _radius;

		public CircleLineLocus ()
		{

		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			updateParams (_config);
		}

		public override void update (float dt)
		{
			base.update (dt);
			// 位移
			float dis = (_speed).toMP () * dt;
			// The centre drifts by speed × dt along the fixed "angle" direction, which is cached
			// as _cos/_sin.
			_center = new Vector3 (_center.x + dis * _cos, _center.y + dis * _sin);
			// 圆周运动
			_currentRadian += _radianSpeed * dt;
			float posx = _center.x + Mathf.Cos (_currentRadian) * _radius;
			float posy = _center.y + Mathf.Sin (_currentRadian) * _radius;
			unit.setBodyPosition (new Vector3 (posx, posy));
		}

		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			base.resetElapsed (parameters);
			updateParams (parameters);
		}

		void updateParams (Dictionary<string, object> parameters)
		{
			// 数据 +=
			Vector3 unitbody = unit.bodyCenter;
			// The "center" offset is relative to the body's position at this moment, so the same
			// config always produces an orbit around a point near the unit.
			Dictionary<string, object> centerPos = parameters.dictionaryValue ("center");
			float dataX = centerPos.floatValue ("x", 0).toMP ();
			float dataY = centerPos.floatValue ("y", 0).toMP ();
			_center = new Vector3 (unitbody.x + dataX, unitbody.y + dataY);
			float radian = parameters.floatValue ("angle", 0).toRadian ();
			_cos = Mathf.Cos (radian);
			_sin = Mathf.Sin (radian);
			// The radius is the body-to-centre distance and the phase is the radian between them,
			// so the first orbit position stays at the body's current distance from the centre.
			_currentRadian = _center.radian (unitbody);
			_radianSpeed = parameters.floatValue ("angleSpeed", 0).toRadian ();
			_radius = Vector3.Distance (_center, unitbody);
			unit.fixAngle (radian);
		}
	}
}
