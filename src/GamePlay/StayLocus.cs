/*
 * Holds a unit still for stayTime seconds. Its velocity is cleared on start, and update adds up
 * frame time and calls arriveTarget once stayTime is reached.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class StayLocus : Locus
    {
        #region private members
        
        float _stayTime;
        float _currentDelay;
        float _delay;
        
        #endregion

        #region super methods

        public StayLocus()
        {

        }

        public override void  initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            
            _stayTime = parameters.floatValue("stayTime");
        }

        public override void  startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            
            this.unit.removeLinearVelocity();
            
            _delay = _stayTime;
        }

        public override void  update(float dt)
        {
            base.update(dt);
            
            _currentDelay += dt;
            // _currentDelay is never reset here, so arriveTarget is called again on every update
            // after the time has passed.
            if (_currentDelay >= _delay)
            {
                arriveTarget();
            }
        }
        
        #endregion
    }
}
