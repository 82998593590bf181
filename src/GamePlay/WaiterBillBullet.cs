/*
 * Makes a missile whose hit takes gold from the player instead of dealing damage. The taken amount
 * is added to the source unit's billCoinCount, and four WaiterBillGoldBullet coins are queued
 * around the unit that was hit.
 */
using System.Collections.Generic;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;

namespace GamePlay
{
    public class WaiterBillBullet : BossMissileSkeletonBullet
    {
        public WaiterBillBullet() : base()
        {
        }
		
		public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
			// Nothing happens once the source is waiting to be deleted.
			if(sourceUnit.waitingDelete) return;
			
            //如果是敌方单位，不产生伤害
            if(unit.group == UnitGroup.Boss)
            {
                return;
            }
			
            int gold = statMgr.statGold;
            // A player with no gold loses nothing, and no coins are spawned.
            if(gold <= 0)
            {
                return;
            }
            
            //转化成分
			int reduceGold = ObjectConvert.toInt(_config.floatValue("rate") * gold);
			
			statMgr.StatGetGold(reduceGold * -1);
			
			int billCoinCount = sourceUnit.getIntFromOtherInfo("billCoinCount");
			sourceUnit.setOtherInfo("billCoinCount", billCoinCount + reduceGold);
			
			// Always four coins, whatever the amount. Each is placed at a random distance up to 3
			// converted units, at a random angle around the hit unit.
			for(int i=0;i<4;i++)
			{
				float radius = FloatConvert.toCCRandom01(3f.toMP()); //最终写死
				float angle = FloatConvert.toCCRandom01(FC.PIX2);
				Vector3 point = unit.position + radius * angle.toV3();
				
				Dictionary<string, object> config = new Dictionary<string, object>();
				config["point"] = point;
				config["sourceUnit"] = sourceUnit;
				config["skillId"] = Skill.UnknownId;
				
				baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "WaiterBillGoldBullet", config);
			}
        }
    }
}
