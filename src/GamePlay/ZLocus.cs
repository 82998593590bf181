/*
 * Moves a unit in a zigzag by cycling through the config lists "angle" and "time". Each step sets
 * the velocity at the current angle and waits that step's time before the next. arriveTarget is
 * called whenever the angle list wraps around. Monsters also turn toward the enemy every 0.5 s
 * while their horizontal speed is under 0.1, and bullets align their angle with their velocity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class ZLocus : Locus
    {
        #region private
        
        int _angleIndex;
        int _timeIndex;
        float _currentDelay;
        float _delay;
        float _radian;
		
		float _currentTurnDelay;
		float _turnDelay;

		#endregion

        #region super methods

        public ZLocus()
        {

        }

        public override void  initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
			
			_turnDelay = 0.5f;
        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            
            updateMove(false);
        }

        public override void  update(float dt)
        {
            base.update(dt);

			if (_continuousUpdate)
			{
				unit.updateLinearVelocity(this._speed, _radian);
			}

			// 如果速度不大,则不断的调整角度
			if (unit.group == UnitGroup.Monster)
			{
				if (Mathf.Abs(unit.getBodyVelocity().x) < 0.1)
				{
					_currentTurnDelay += dt;
					if (_currentTurnDelay >= _turnDelay)
					{
						Boss boss = (Boss) unit;
						boss.updateFaceToEnemy();
						_currentTurnDelay = 0f;
					}
				}
			}

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                updateMove(true);
            }
        }

        void updateMove(bool update)
        {
            if (update)
            {
                _angleIndex++;
                _timeIndex++;
            }
            
            List<object> angles = _config.listValue("angle");
            bool isReachTarget = false;
            // The angle and time lists wrap independently. For example, angles [0,90,180] and
            // times [1,2] give 0/1, 90/2 and 180/1. The next step wraps both back to 0/1 and calls
            // arriveTarget.
            if (_angleIndex >= angles.Count)
            {
                _angleIndex = 0;
                isReachTarget = true;
            }
            _radian = angles[_angleIndex].toFloat().toRadian();
            
            this.unit.updateLinearVelocity(this._speed, _radian);
			if (unit.group == UnitGroup.Monster)
			{
				this.unit.updateScaleXByLinearVelocity(0.1f);
			}
			else if (unit.group == UnitGroup.Bullet)
			{
				Bullet bullet = (Bullet) unit;
				bullet.fixAngleByLinearVelocity();
			}

            List<object> times = _config.listValue("time");
            if (_timeIndex >= times.Count)
            {
                _timeIndex = 0;
            }
            _delay = times[_timeIndex].toFloat();
            _currentDelay = 0;
			// Setting the turn timer to its limit lets a slow monster turn on the next update.
			_currentTurnDelay = _turnDelay;
            
            if (isReachTarget) { arriveTarget(); }
        }
        
        #endregion
    }
}
