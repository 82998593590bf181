/*
 * Moves the unit on a circle around the configured "center", keeping its current distance as the
 * radius and starting from its current angle about the center. angleSpeed is converted with
 * toRadian; for example, 90 gives a quarter turn each second. resetElapsed rereads all of this
 * from the new parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class RoundLocus : Locus
	{
		private Vector3 _center;
		private float _currentRadian;
		private float _radianSpeed;
		private float _radius;

		public RoundLocus() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateParams(_config);
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (unit.otherData.BossRoundGroupControlNeedSpeedUp)
			{
				unit.otherData.BossRoundGroupControlNeedSpeedUp = false;
				_radianSpeed *= 2;
			}
			_currentRadian += _radianSpeed * dt;
			float x = _center.x + Mathf.Cos(_currentRadian) * _radius;
			float y = _center.y + Mathf.Sin(_currentRadian) * _radius;
			unit.setBodyPosition(new Vector3(x, y));
		}

		public override void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);
			updateParams(parameters);
		}

		void updateParams(Dictionary<string, object> parameters)
		{
			Vector3 curVec = unit.bodyCenter;
			float x = parameters.dictionaryValue("center").floatValue("x", 0);
			float y = parameters.dictionaryValue("center").floatValue("y", 0);
			_center = new Vector3(x, y);
			_currentRadian = _center.radian(curVec);
			_radianSpeed = parameters.floatValue("angleSpeed", 0).toRadian();
			_radius = Vector3.Distance(_center, curVec);
		}
	}
}
