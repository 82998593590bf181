/*
 * Transform chase that plays the transform-chase track and ends after that track's length. On
 * stop, it sets the unit's "Angry" flag, which VikingTransform reads to choose its angry track
 * variant.
 */
using UnityEngine;

namespace GamePlay
{
	public class VikingStage1TranformChase : TransformChase 
	{
		public VikingStage1TranformChase()
		{

		}

		public override void startWithUnit(Unit unit)
		{
		    base.startWithUnit(unit);
		    _normalOver = false;
		    Boss boss = (Boss)this.unit;
		    _duration = boss.setTrack(TransformChase.BossTrackTransformChase);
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
            // Set on every stop, including a stop before the track finished.
            unit.setOtherInfo("Angry", true);
            base.stop();
        }
	}
}
