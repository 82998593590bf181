/*
 * Moves a Boss through a looping list of room destinations read from the config "destination"
 * list. startWithUnit resets the counters and aims at the first destination. Each update then
 * re-aims at the next destination once the estimated travel time has passed. From the third
 * retarget on, every retarget also calls the skill manager's updateMoveCount.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class PollVerticalLocus : Locus
    {
        #region private
        
        int _index;
		int _currentCount;
		Vector3 _targetVec;
		float _delay;
		float _currentDelay;

		#endregion
		
		#region super methods

        public PollVerticalLocus()
        {

        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

			_index = 0;
			_currentCount = 0;
			
			updateTargeVec();
        }

        public override void  update(float dt)
        {
            base.update(dt);

			if (_continuousUpdate)
			{
				unit.updateLinearVelocity(this._speed, _targetVec);
				unit.updateScaleXByLinearVelocity(0.5f);
			}

			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				updateTargeVec();
			}
        }

		void updateTargeVec()
		{
			List<object> dd = _config.listValue("destination");

			Boss boss = (Boss) this.unit;
			_targetVec = boss.getRoomLocationVec(dd.dictionaryValue(_index));
			
			boss.updateLinearVelocity(this._speed, _targetVec);
			boss.updateScaleXByLinearVelocity(0.5f);

			// The wait is distance (after toDP) divided by speed. For example, 6 at speed 3 waits
			// 2 seconds before re-aiming.
			_delay = Vector3.Distance(_targetVec, boss.damageCenter).toDP() / this._speed;
			_currentDelay = 0f;

			_index++;
			if (_index >= dd.Count)
			{
				_index = 0;
			}

			_currentCount++;
			if (_currentCount > 2)
			{
				this.unit.skillManager.updateMoveCount();
			}
		}
		
        #endregion
    }
}
