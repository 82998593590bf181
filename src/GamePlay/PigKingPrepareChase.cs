/*
 * Prepare-chase step for this boss that makes it ignore bullets for its whole run. When the
 * transform left the "prepareChaseTrack" flag, it also plays "BlackPrepareChase" and ends once
 * that track's time has passed.
 */
using UnityEngine;

namespace GamePlay
{
	public class PigKingPrepareChase : PrepareChase 
    {
		public PigKingPrepareChase()
        {

        }

		public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            // The boss ignores bullets while it prepares and is hittable again in stop.
            boss.updateOption(BossOption.IgAf);

            // PigKingTransform sets this flag after a skin change; without it, the base prepare
            // chase is left as it is.
            if(boss.getBoolFromOtherInfo("prepareChaseTrack") == false)
            {
                return;
            }

            // The flag is consumed here, so only the first prepare chase after a transform plays
            // the extra track.
            boss.setOtherInfo("prepareChaseTrack", false);
            _duration = boss.setTrack("BlackPrepareChase");
            _normalOver = false;
            return;
        }

		public override void update(float dt)
		{
		    base.update(dt);

		    if(_elapsed >= _duration)
            {
                _normalOver = true;
            }
		}

		public override void stop()
        {
            Boss boss = (Boss)unit;
            // Makes the boss hittable again before the base cleanup runs.
            boss.updateOption(BossOption.IgDi);
            base.stop();
        }
	}

}
