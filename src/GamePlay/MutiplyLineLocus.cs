/*
 * Repeats short straight dashes at a bullet's current enemy. Each Move aims at the enemy and runs
 * for "interval" seconds, then Stay halts for "stayTime" seconds. A positive count ends in Over
 * after that many moves; count 0 repeats without end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MutiplyLineLocus : LineLocus
	{
		private float _currentDelay;
		private float _delay;

		private int _currentCount;
		private int _count;

		private MutiplyLineLocusStatus _status;
		/// <summary>
		/// Every assignment resets the timer. Move requires the unit to be a Bullet with a current
		/// enemy.
		/// </summary>
		private MutiplyLineLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;

				_currentDelay = 0;
				if(_status == MutiplyLineLocusStatus.Move)
				{
					_delay = _config.floatValue("interval");
					
					Bullet bullet = (Bullet)unit;
					Unit enemyUnit = bullet.getCurrentEnemy();
					updateSpeedByTargetRadian(Vector3Convert.radian(unit.bodyCenter, enemyUnit.damageCenter));
					
					_currentCount++;
				}
				else if (_status == MutiplyLineLocusStatus.Stay)
				{
					_delay = _config.floatValue("stayTime");
					unit.removeLinearVelocity();
				}
			}
		}

		public MutiplyLineLocus ()
		{
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			
			_currentDelay = 0;
			_currentCount = 0;
			
			status = MutiplyLineLocusStatus.Move;
		}

		override public void update (float dt)
		{
			base.update(dt);
			
			if(_status == MutiplyLineLocusStatus.Move)
			{
				_currentDelay += dt;
				
				if(_currentDelay >= _delay)
				{
					//completed
					if(_count > 0 && _currentCount >= _count)
					{
						status = MutiplyLineLocusStatus.Over;
					}
					else
					{
						status = MutiplyLineLocusStatus.Stay;
					}
				}
			}
			else if(_status == MutiplyLineLocusStatus.Stay)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					//move next
					status = MutiplyLineLocusStatus.Move;
				}
			}
		}
		
		override protected void updateParams(Dictionary<string,object> parameters)
		{
			base.updateParams(parameters);
			// Read from the dictionary saved at initialize rather than from parameters, so
			// resetElapsed does not change it.
			_count = _config.intValue("count");
		}
	}
}
