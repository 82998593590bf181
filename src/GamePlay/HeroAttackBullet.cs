/*
 * Hero bullet that takes its attack instance from the config's "data" entry, copies that
 * instance's skill id and renders as a skeleton.
 */
using GamePlay;
using UnityEngine;

namespace GamePlay
{
    public class HeroAttackBullet : HeroBullet
    {
        public HeroAttackBullet()
        {
            attackInstance = null;
        }

        public HeroAttackInstance attackInstance { get; protected set; }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            // The "data" entry must hold a HeroAttackInstance, because the next line reads skillId
            // from the result.
            attackInstance = _config["data"] as HeroAttackInstance;
            skillId = attackInstance.skillId;
            _animeType = UnitAnimeType.Skeleton;
        }
    }
}
