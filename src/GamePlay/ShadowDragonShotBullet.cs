/*
 * A missile-skeleton boss shot that picks its skeleton by the boss's rage state. It plays "ammo1"
 * then "ammo2" in series and deals continuous damage.
 */
using UnityEngine;

namespace GamePlay
{
    public class ShadowDragonShotBullet : BossMissileSkeletonBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            Boss boss = (Boss)sourceUnit;
            _animeSkeletonName = boss.isRage ? "eft_ammo_159" : "eft_ammo_109";
        }
        protected override void createNode()
        {//override
            base.createNode();
            string[] animes = { "ammo1", "ammo2" };
            sa.runSeriesAnimation(animes);
        }
        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // Continue replaces the damage type set by the base class.
            _damageObject.damageType = DamageType.Continue;
        }

    }
}
