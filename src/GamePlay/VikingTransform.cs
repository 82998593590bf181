/*
 * Transform that, in rage, stores "_angry" or an empty string under the boss's "transform" splice
 * key, depending on the "Angry" flag set by VikingStage1TranformChase. It then plays the transform
 * track by status and takes its duration from that track. Outside rage, the base transform runs
 * unchanged.
 */
using UnityEngine;

namespace GamePlay
{
	public class VikingTransform : Transform 
	{
		public VikingTransform()
		{

		}

		public override void startWithUnit(Unit unit)
        {
		    base.startWithUnit(unit);

		    if(_isRage == true)
		    {
                Boss boss = (Boss)this.unit;
                string key = boss.data.getSpliceKey("transform");
                bool angry = boss.getBoolFromOtherInfo("Angry");
                boss.setOtherInfo(key, angry == true ? "_angry" : string.Empty);
		        _duration = boss.setTrackByStatus(BossTrackTransform, true);
		    }
        }
	}
}
