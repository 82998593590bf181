/*
 * Transform for this boss that mirrors ShadowDragonRetransform. Before the base start, it stores
 * the stage's form under the "transform" splice key. Outside rage, it plays the "eft_boss_22"
 * effect on the unit's node: "boss2" with smoke removal on even stages, and "boss1" with its spine
 * events forwarded to the unit on odd stages. When done, it resets the skeleton to "Boss61_1" for
 * odd stages or "Boss61_2" for even ones and, outside rage, flags the next prepare chase.
 */
using UnityEngine;

namespace GamePlay
{
	public class ShadowDragonTransform : Transform 
	{
		public ShadowDragonTransform()
		{

		}

		public override void startWithUnit(Unit unit)
		{
            Boss boss = (Boss)unit;
            int stage = boss.stage;
            string key = boss.data.getSpliceKey("transform");
            // Stage 5 gives 1; stage 6 gives 0, which is stored as 2.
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
                this.unit.addFixNextFunc("removeSkill", CommonDefine.NinjaSmokeDisplay, true);
            }
            else
            {
		        Spine.Unity.SkeletonAnimation ske = cacheMgr.getSkeletonAnimationForKey("eft_boss_22");
		        this.unit.node.addChild(ske, Floor.TenthFloor);
		        ske.runRemoveActionByAnimation("boss1");

                // Events fired by the effect's animation are run by the unit as if they came from
                // its own animation.
                ske.state.Event += delegate(Spine.TrackEntry trackEntry, Spine.Event e) 
                {
                    this.unit.runAnimationEvent(e);
                };
            }
		}
		
		public override void update(float dt)
        {
            base.update(dt);

            // Repeats on each update after the transform is done.
            if(_normalOver == true)
            {
                Boss boss = (Boss)unit;
                string spineKey = boss.stage%2 == 1 ? "Boss61_1" : "Boss61_2";
		        boss.resetSkeletonAnimationBySpineKey(spineKey);

                if(boss.isRage == false)
                {
                    boss.setOtherInfo("prepareChaseTrack", true);
                }
            }
        }
	}

}
