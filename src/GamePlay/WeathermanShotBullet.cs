/*
 * Sets up a boss missile bullet with the "eft_ammo_106" skeleton and sprite-based angle fixing,
 * which plays "ammo1" followed by "ammo2" once its node exists.
 */
using UnityEngine;
using Spine;
using QuavoLin;
using Spine.Unity;

namespace GamePlay
{
    public class WeathermanShotBullet : BossMissileSkeletonBullet
    {
        public WeathermanShotBullet ()
        {
        }

        protected override void prepareCreate ()
        {
            base.prepareCreate ();

            _fixAngleType = FixAngleType.Sprite;
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_106";
        }

        protected override void createNode ()
        {
            base.createNode ();
            sa.runSeriesAnimation (new string[]{ "ammo1", "ammo2" });
        }
    }
}
