/*
 * Sets up a boss shot through three overrides: prepareCreate names its skeleton, createNode plays
 * ammo1 then ammo2 on it, and createExtraParts starts its movement.
 */
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Aimed shot: plays two animations in sequence and flies along a line locus.
    /// </summary>
    public class OldDaddyAimBullet : BossBullet 
    {

        public OldDaddyAimBullet()
        {

        }

        protected override void prepareCreate()
        {

            base.prepareCreate();
            _animeSkeletonName = "eft_ammo_103";
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createNode()
        {

            base.createNode();
            string[] aniArr = new string[]{"ammo1","ammo2"};
            sa.runSeriesAnimation(aniArr);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            // The path is read from the same config the bullet was created with.
            triggerLocus(_config, LocusType.MutiplyLine);

        }
    }
}
