/*
 * A straight-flying boss missile: it picks a skeleton by the boss's rage state and plays a random
 * "ammo" animation in a loop. It then follows a Line locus built from its own config.
 */
using UnityEngine;

namespace GamePlay
{
    public class RockKingMissileBullet : BossBullet
    {
//---------------------- PROTECTED ------------------------/

        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _fixAngleType = FixAngleType.Sprite;
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = (((Boss)sourceUnit).isRage) ? "eft_ammo_147" : "eft_ammo_2";
        }


        protected override void createNode()
        {//override
            base.createNode();
            // The looped animation is "ammo" plus the random index plus one.
            int index = IntConvert.toWDRandomIndex(4) + 1;
            string animeName = "ammo" + index;
            sa.setAnimationForTrack(0, animeName, loop:true);
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // 添加轨迹
            triggerLocus(_config, LocusType.Line);
        }
    }
}
