/*
 * Same setup as the EMP area except for the damage type. The skeleton is scaled from the config
 * radius, a circle collider cancels that scale, and the looping animation and survival timer start
 * after the base extra parts are built.
 */
using GamePlay;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Stationary poison pool whose radius comes from config. Damage is multiple, and the
    /// lifetime comes from triggerSurvive.
    /// </summary>
    public class HeroBuffPoisonBullet : HeroBuffBullet
    {
        public HeroBuffPoisonBullet()
        {
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_141";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            // Switches off the fixture updating that HeroBuffBullet turned on.
            _needUpdateFixture = false;
        }

        protected override void createNode()
        {
            base.createNode();
            var radius = DictionaryConvert.floatValue(_config, "radius");
            // Scale 1 corresponds to radius 2.2. For example, radius 3.3 gives scale 1.5.
            node.scale = radius / 2.2f;
        }

        protected override void createFixture()
        {
            // With radius 3.3 and scale 1.5, the shape gets toMP(3.3)/1.5, so once the node's
            // scale is applied the collider covers the configured radius.
            var r = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "radius")) / node.scale;
            var circle2DShape = new CircleCollider2DShape(r);
            createFixture(circle2DShape);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.multiple;
            // Set again after base.createExtraParts so that no delete animation is used for this
            // pool.
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;
            sa.setAnimationForTrack(0, "ammo1", true);
            triggerSurvive(_config);
        }
    }
}
