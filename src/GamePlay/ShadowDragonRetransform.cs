/*
 * Retransform for this boss. Before the base start, it stores the stage's form (1 for odd, 2 for
 * even) under the "retransform" splice key. Outside rage, an even stage plays the "eft_boss_22"
 * effect with "boss2" and removes the smoke displays. When the retransform ends on an odd stage,
 * the skeleton is reset to "Boss61_1" and, outside rage, the next prepare chase is flagged to play
 * its track.
 */
using UnityEngine;

namespace GamePlay
{
	public class ShadowDragonRetransform : Retransform 
	{
		public ShadowDragonRetransform()
		{

		}

		public override void startWithUnit(Unit unit)
		{
            Boss boss = (Boss)unit;
		    // Read before base.startWithUnit, so the parity check below uses the stage as it was
		    // before the base start.
		    int stage = boss.stage;
            string key = boss.data.getSpliceKey("retransform");
            int index = boss.stage%2;
            if(index == 0)
            {
                index = 2;
            }
            boss.setOtherInfo(key, index.ToString());

		    base.startWithUnit(unit);
		    if(boss.isRage)
            {
                return;
            }
		        
            if(stage%2 == 0)
            {
		        Spine.Unity.SkeletonAnimation ske = cacheMgr.getSkeletonAnimationForKey("eft_boss_22");
		        this.unit.node.addChild(ske, Floor.TenthFloor);
		        ske.runRemoveActionByAnimation("boss2");
                // Queues removal of every display tagged NinjaSmokeDisplay, the smoke that
                // ShadowDragonPrepareChase adds on even stages.
                this.unit.addFixNextFunc("removeSkill", CommonDefine.NinjaSmokeDisplay, true);
            }
		}
		
		public override void update(float dt)
        {
            base.update(dt);

            if(_normalOver == true)
            {
                Boss boss = (Boss)unit;
                // Runs on each update after the retransform is done, and only on odd stages.
                if(boss.stage%2 == 1)
                {
		            boss.resetSkeletonAnimationBySpineKey("Boss61_1");

                    if(boss.isRage == false)
                    {
                        boss.setOtherInfo("prepareChaseTrack", true);
                    }
                }
            }
        }
	}

}
