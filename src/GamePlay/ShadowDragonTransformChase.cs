/*
 * Transform chase that, on odd stages, walks the boss in a straight line to the target location in
 * the chase config for the next floor. The travel time is rounded up to whole walk-track cycles,
 * and the velocity is set so the boss covers the distance in exactly that time. The chase ends
 * when the time is up, and stop clears the velocity. Even stages, and configs without
 * "targetLocation", keep the base behavior.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ShadowDragonTransformChase : TransformChase 
	{	
	    public ShadowDragonTransformChase()
	    {

	    }

		public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Boss boss = (Boss)this.unit;
            if(boss.stage%2 == 0)
            {
                return;
            }

            boss.setTrackByStatus(BossTrack.Walk);
            Dictionary<string, object> chaseConfig = boss.chaseMgr.getChaseConfig(ObjectConvert.toString(boss.stage+1));// 策划需求，配置的1-1代表final，实际化为floor=stage+1
            Dictionary<string, object> targetLocation = chaseConfig.dictionaryValue("targetLocation");
            if(targetLocation == null)
            {
                return;
            }

            Vector3 targetVec = boss.getRoomLocationVec(targetLocation);
            // Fixed speed, used only to estimate the travel time before rounding.
            float speed = 10;
            float distance = (Vector3.Distance(boss.bodyCenter, targetVec));
            float time = distance/speed;
            float delay = boss.getTrackAnimateDelay(boss.track);
            // A distance of 25 gives 2.5 s; with a 0.8 s walk cycle that is ceil(3.125)=4 cycles,
            // so 3.2 s.
            _duration = Mathf.Ceil(time/delay)*delay;
            // Guards the division below; a zero duration leaves the boss without velocity.
            if(FloatConvert.isZero(_duration) == false)
            {
                boss.updateLinearVelocity(distance.toDP()/_duration, targetVec);
            }
            _normalOver = false;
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
            unit.removeLinearVelocity();
            base.stop();
        }
	}
}
