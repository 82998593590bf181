/*
 * Two-step prepare chase. Prepare plays "ThrowShip" for 3 seconds; Stay then posts
 * "VikingShipPrepareNotification" and waits out the rest of that track, after which the chase
 * ends. On stop, it sets the unit's "CallShip" flag.
 */
using UnityEngine;

namespace GamePlay
{
	public class VikingStage3PrepareChase : PrepareChase 
	{
	    private float _currentDelay;
        private float _delay;
        private VikingStage3PrepareChaseStatus _status;


		public VikingStage3PrepareChase()
		{

		}

        private VikingStage3PrepareChaseStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                _currentDelay = 0;
                Boss boss = (Boss)unit;
                if(_status == VikingStage3PrepareChaseStatus.Prepare)
                {
					boss.track = "ThrowShip";
                    // Fixed 3 seconds; Stay computes its wait from this value.
                    _delay = 3;
                }
			    else if(_status == VikingStage3PrepareChaseStatus.Stay)
			    {
			        // Reads _delay before overwriting it: a 5 s track gives 5 - 3 = 2 s of wait. A
			        // track shorter than 3 s gives a negative wait, so the chase ends on the next
			        // update.
			        _delay = boss.getTrackAnimateDelay(boss.track)-_delay;
                    noticeCenter.Post("VikingShipPrepareNotification", unit);
			    }
			}
        }

		public override void startWithUnit(Unit unit)
        {
		    base.startWithUnit(unit);

		    _normalOver = false;
            status = VikingStage3PrepareChaseStatus.Prepare;
        }

		public override void update(float dt)
		{
		    base.update(dt);

		    if(_status == VikingStage3PrepareChaseStatus.Prepare)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            status = VikingStage3PrepareChaseStatus.Stay;
		        }
		    }
		    else if(_status == VikingStage3PrepareChaseStatus.Stay)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            _normalOver = true;
		        }
            }
        }
		
		public override void stop()
        {
            unit.setOtherInfo("CallShip", true);
            base.stop();
        }
	}

}
