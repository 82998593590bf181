/*
 * Moves a unit along a fixed heading at the current speed. The heading comes from a target point,
 * a target unit's damage center or a raw radian. With a target point, a travel time is computed
 * and arriveTarget fires once it has elapsed. When speed looping is on and the speed sits at its
 * maximum, updateLoopSpeed can re-aim at a configured enemy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class LineLocus : Locus
	{
		private float _targetRadian;
		private Vector3 _targetVec;
		private bool _hasTargetVec;

		private float _currentDelay;
		private float _delay;

		public LineLocus ()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			updateParams(parameters);
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			this.updateLinearVelocity();
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_speedDirty)
			{
				unit.updateLinearVelocity(speed, _targetRadian);
				_speedDirty = false;
			}

			if(_continuousUpdate)
			{
				unit.updateLinearVelocity(speed, _targetRadian);
			}

			// _delay stays zero without a target point, so then no arrival is timed.
			if(!FloatConvert.isZero(_delay))
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					arriveTarget();
				}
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

		override public void resetElapsed (Dictionary<string, object> parameters)
		{
			base.resetElapsed (parameters);
			updateParams(parameters);
			this.updateLinearVelocity();
		}

		protected virtual void updateParams(Dictionary<string,object> parameters)
		{
			// Precedence is targetVec, then targetUnit, then targetRadian. A unit's position is
			// captured now, not tracked. If none is given, _targetRadian keeps its earlier value.
			_hasTargetVec = false;
			object vecObject;
			if(parameters.TryGetValue("targetVec",out vecObject))
			{
				_targetVec = (Vector3)vecObject;
				_hasTargetVec = true;
			}
			else if(parameters.TryGetValue("targetUnit",out vecObject))
			{
				_targetVec = (vecObject as Unit).damageCenter;
				_hasTargetVec = true;
			}
			else if(parameters.TryGetValue("targetRadian",out vecObject))
			{
				_targetRadian = vecObject.toFloat();
			}

		}

		/// <summary>
		/// Updates the linear velocity.
		/// </summary>
		private void updateLinearVelocity()
		{
			_currentDelay = 0;
			_delay = 0;

			if(_hasTargetVec)
			{
				_targetRadian = Vector3Convert.radian(unit.bodyCenter, _targetVec);

				// For accelerating movement the time solves 0.5·changeSpeed·t² + speed·t =
				// distance: changeSpeed 2, speed 3 and distance 10 give a=1 and t=(-3+√49)/2=2.
				// Otherwise t is distance divided by speed. A zero time reports arrival at once.
				if(_needChangeSpeed)
				{
					float a = _changeSpeed*0.5f;
					float b = speed;
					float c = -1 * FloatConvert.toDP(Vector3.Distance(unit.bodyCenter, _targetVec));
					_delay = (-1 * b + Mathf.Sqrt(b * b - 4 * a * c)) / (2 * a);
				}
				else
				{
					_delay = FloatConvert.toDP(Vector3.Distance(unit.bodyCenter, _targetVec)) / speed;
				}
				if(FloatConvert.isZero(_delay))
				{
					arriveTarget();
				}
			}

			updateSpeedByTargetRadian(_targetRadian);
		}

		/// <summary>
		/// 循环速度
		/// </summary>
		/// <returns><c>true</c>, 成功循环, <c>false</c>, 失败.</returns>
		override public bool updateLoopSpeed()
		{
			if(!base.updateLoopSpeed()) return false;
			// The base call has already reversed the speed step even when this returns false.
			// Re-aiming needs changeLocusByLoop, the speed at its maximum, a live enemy, and the
			// enemy within 90 degrees of the current heading. Only then does the unit turn toward
			// the enemy and retime its arrival.
			if(!_config.boolValue("changeLocusByLoop")){
				return false;
			}
			if(!checkMaxSpeed()){
				return false;
			}

			Unit enemy=_config.objectValue("enemy") as Unit;
			if(enemy==null || enemy.waitingDelete) return false;

			Vector3 enemyVec=enemy.damageCenter;
			Vector3 bulletUnitVec=unit.bodyCenter;

			float oldRadian=_targetRadian;
			float bulletLinearVelocityVec=Vector3Convert.radian(bulletUnitVec,Mathf.Cos(oldRadian),Mathf.Sin(oldRadian),enemyVec);

			if(Mathf.Abs(FloatConvert.toAngle(bulletLinearVelocityVec))>90){
				return false;
			}

			_hasTargetVec=true;
			_targetVec=enemyVec;

			updateLinearVelocity();
			return true;
		}

		public override void updateRadian (float radian)
		{
			updateSpeedByTargetRadian(radian);
		}

		/// <summary>
		/// Sets heading, velocity and facing together; updateRadian from outside routes here.
		/// </summary>
		protected void updateSpeedByTargetRadian(float radian)
		{
			_targetRadian=radian;
			unit.updateLinearVelocity(speed, _targetRadian);
			unit.fixAngle(_targetRadian);
		}




	}
}
