/*
 * Drives a unit at _speed along the configured angle and knocks it back when hit. A Normal-type
 * hit, when backSpeed is nonzero, switches to Back: the unit moves the opposite way (angle + PI)
 * at backSpeed for backDistance/backSpeed seconds. It then resumes the original heading.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class ParatrooperLocus : Locus
	{
		private float _currentDelay;
		private float _delay;
		private float _radian;
		private float _backSpeed;
		private ParatrooperLocusStatus _status;

		ParatrooperLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				// Resetting the timer here means a hit during Back restarts the full knockback.
				_currentDelay = 0;
				if (_status == ParatrooperLocusStatus.Normal)
				{
					unit.updateLinearVelocity(_speed, _radian);
				}
				else if (_status == ParatrooperLocusStatus.Back)
				{
					// Example: backDistance 60 at backSpeed 120 lasts 0.5 seconds.
					_delay = _config.floatValue("backDistance", 0) / _backSpeed;
					unit.updateLinearVelocity(_backSpeed, _radian + FC.PI);
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_backSpeed = parameters.floatValue("backSpeed", 0);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			float angle = _config.floatValue("angle", 0);
			_radian = angle.toRadian();
			status = ParatrooperLocusStatus.Normal;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == ParatrooperLocusStatus.Normal)
			{
				if (_continuousUpdate)
				{
					unit.updateLinearVelocity(_speed, _radian);
				}
			}
			else if (_status == ParatrooperLocusStatus.Back)
			{
				if (_continuousUpdate)
				{
					unit.updateLinearVelocity(_backSpeed, _radian + FC.PI);
				}
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = ParatrooperLocusStatus.Normal;
				}
			}
		}

		public override void triggerDamage(HurtObj obj)
		{
			if (obj.type == UnitHurtType.Normal && !_backSpeed.isZero())
			{
				status = ParatrooperLocusStatus.Back;
			}
		}
	}
}
