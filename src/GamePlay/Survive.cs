/*
 * Marks its unit for deletion once a non-zero "duration" has elapsed or once the unit's damage
 * center has moved "disappearRange" from where it started. A zero value turns off that check.
 * resetElapsed reloads both limits, and isDone never returns true.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;

	public class Survive : SkillInterval
	{
		private float				_disappearRange;
		private Vector3				_startVec;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_duration = parameters.floatValue("duration");
			_disappearRange = parameters.floatValue("disappearRange").toMP();
		}

		public  override void	startWithUnit(Unit	unit)
		{
			base.startWithUnit(unit);
			// Captured once here; resetElapsed leaves this start point unchanged.
			_startVec = this.unit.damageCenter;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (!_duration.isZero() && _elapsed >= _duration) { unit.deleteLater = true; }
			if (!_disappearRange.isZero() && Vector3.Distance(_startVec, unit.damageCenter)>=_disappearRange) { unit.deleteLater = true; }
		}

		public override void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);
			_duration = parameters.floatValue("duration");
			_disappearRange = parameters.floatValue("disappearRange").toMP();
		}

		public override bool isDone() { return false; }
	}
}
