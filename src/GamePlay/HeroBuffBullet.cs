/*
 * Base for buff bullets: it adds per-frame fixture updating after the inherited preparation.
 */
using GamePlay;
using UnityEngine;

namespace GamePlay
{
    public class HeroBuffBullet : HeroBullet
    {
        public HeroBuffBullet()
        {
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _needUpdateFixture = true;
        }
    }
}
