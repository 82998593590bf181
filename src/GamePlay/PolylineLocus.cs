/*
 * Sends the unit in straight legs through the "location" list in order. Each leg lasts
 * distance/speed seconds, after which update starts the next one.
 */
using System;
using UnityEngine;

namespace GamePlay
{
	public class PolylineLocus : Locus
	{
		private int _index;
		private float _currentDelay;
		private float _delay;

		public PolylineLocus() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateMove();
		}

		public override void update(float dt)
		{
			base.update(dt);
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				updateMove();
			}
		}

		void updateMove()
		{
			var locations = _config.listValue("location");
			var location = locations.dictionaryValue(_index);
			Vector3 curVec = unit.bodyCenter;
			Vector3 tarVec = unit.getRoomLocationVec(location);
			_delay = Vector3.Distance(curVec, tarVec).toDP() / _speed;
			_currentDelay = 0;
			unit.updateLinearVelocity(_speed, tarVec);
			++_index;
			if (_index >= locations.Count)
			{
				// After the last location, an infinite delay keeps update from starting another
				// leg.
				_delay = float.MaxValue;
			}
		}
	}
}
