/*
 * Keeps a unit circling a target unit at radius around its damage center, at startAngle plus
 * angleSpeed times elapsed time. The unit starts placed on that point in Float. Once it drifts at
 * least _minDistance away for _followDelay, it switches to Move and chases the point with braking,
 * dropping back to Float when close. While the target is marked for deletion, updates stop and the
 * orbit angle freezes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class SurroundLocus:Locus
	{
		private float _angleDelay;
		private Unit _targetUnit;
		private float _startRadian;
		private float _angleSpeed;
		private float _radius;

		private float _currentDelay;
		private float _delay;

		private float _followDelay;
		private float _followSpeed;
		private float _acceleration;

		private float _maxDistance;
		private float _minDistance;

		private SurroundLocusStatus _status;
		private SurroundLocusStatus status
		{
			get{return _status;}

			set
			{
				// Assigning the same status again is ignored, so the timer resets only on a real
				// change.
				if(_status == value)
				{
					return;
				}
				_status = value;
				_currentDelay = 0;
			}
		}

		public SurroundLocus()
		{

		}

		override public void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_targetUnit = parameters.objectValue("targetUnit") as Unit;
			_startRadian = FloatConvert.toRadian(parameters.floatValue("startAngle"));
			_angleSpeed = FloatConvert.toRadian(parameters.floatValue("angleSpeed"));
			_radius = parameters.floatValue("radius");

			// Fixed follow tuning: 0.2 s before chasing, acceleration 25, and 0.1 as the arrival
			// distance.
			_followDelay = 0.2f;
			_acceleration = 25;
			_maxDistance = float.MaxValue;
			_minDistance = 0.1f;
		}

		/// <summary>
		/// Starts with the unit.
		/// </summary>
		/// <param name="unit">Unit.</param>
		override public void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			updateFloat();
		}

		/// <summary>
		/// Update the specified dt.
		/// </summary>
		/// <param name="dt">Dt.</param>
		override public void update(float dt)
		{
			base.update(dt);

			if(_targetUnit.waitingDelete)
			{
				return;
			}

			_angleDelay += dt;

			updateMove(dt);
		}

		/// <summary>
		/// Updates the float.
		/// </summary>
		private void updateFloat()
		{
			Vector3 targetVec = getTargetVec();
			unit.setBodyPosition(targetVec);
			
			unit.removeLinearVelocity();
			
			status = SurroundLocusStatus.Float;
		}

		/// <summary>
		/// Updates the move.
		/// </summary>
		/// <param name="dt">Dt.</param>
		private void updateMove(float dt)
		{
			Vector3 targetVec = getTargetVec();
			Vector3 selfVec = unit.damageCenter;
			float distance = Vector3.Distance(selfVec, targetVec);
	 		if(distance >= _minDistance)
			{
				if(status == SurroundLocusStatus.Float)
				{
					_currentDelay += dt;
					if(_currentDelay >= _followDelay)
					{
						status = SurroundLocusStatus.Move;
					}
				}
				else if(status == SurroundLocusStatus.Move)
				{
					if(distance > _maxDistance)
					{
						if(status == SurroundLocusStatus.Move)
						{
							updateFloat();
						}
					}
					else
					{
						// Braking distance is v²/(2a): at speed 5 and acceleration 25 it is 0.5,
						// so the unit slows once within 0.5 of the point. Otherwise it speeds up
						// by 25·dt, capped at _speed without the speed rate.
						float stopMoveDiatance = _followSpeed*_followSpeed/(_acceleration*2);
						if(stopMoveDiatance >= distance)
						{
							_followSpeed -= _acceleration * dt;
						}
						else if(_followSpeed < _speed)
						{
							_followSpeed += _acceleration * dt;
							_followSpeed = Mathf.Min(_speed, _followSpeed);
						}
						else
						{
							
						}
						Vector3 direction = targetVec - selfVec;
						direction.Normalize();
						unit.updateLinearVelocity(_followSpeed*direction);
					}
					
				}
			}
			else
			{
				if(status == SurroundLocusStatus.Move)
				{
					// On arrival velocity is cleared, and returning to Float restarts the follow
					// delay.
					unit.removeLinearVelocity();
					status = SurroundLocusStatus.Float;
				}
			}
		}

		/// <summary>
		/// Gets the target vec.
		/// </summary>
		/// <returns>The target vec.</returns>
		private Vector3 getTargetVec()
		{
			Vector3 bossVec = _targetUnit.damageCenter;
			float angle = _startRadian+_angleSpeed*_angleDelay;
			Vector3 targetVec = bossVec + new Vector3(Mathf.Cos(angle)* _radius, Mathf.Sin(angle)* _radius);
			
			return targetVec;
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		override public void stop()
		{
			unit.removeLinearVelocity();
			base.stop();
		}
	}
}
