/*
 * Adds a one-off event to the transform: once rage has been seen for one second of updates, it
 * posts "NinjaDisplayAddSmokeNotification" for the unit, and never again in this run.
 */
using UnityEngine;

namespace GamePlay
{
	public class NinjaTransform : Transform 
    {
        private float _delay;
        private float _currentDelay;
        /// <summary>
        /// Set after posting, so the notification goes out at most once per start.
        /// </summary>
        private bool _addSmoke;

		public NinjaTransform()
        {

        }

		public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

		    _currentDelay = 0;
		    _delay = 1;
            _addSmoke = false;
		}
	    public override void update(float dt)
        {
            base.update(dt);

		    if(_isRage == false || _addSmoke == true)
            {
                return;
            }

            // Time accumulates only while _isRage is true, so the second counts from when rage is
            // first seen.
            _currentDelay += dt;
            if(_currentDelay < _delay)
            {
                return;
            }

            _addSmoke = true;
            noticeCenter.Post("NinjaDisplayAddSmokeNotification", unit);
        }
	}

}
