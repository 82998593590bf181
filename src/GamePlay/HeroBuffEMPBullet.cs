/*
 * Circular area bullet sized by the config radius that deals continuous damage while a looping
 * animation plays, with its lifetime handed to triggerSurvive. It turns off the fixture updating
 * that HeroBuffBullet enables.
 */
using GamePlay;
using UnityEngine;

namespace GamePlay
{
    public class HeroBuffEMPBullet : HeroBuffBullet
    {
        public HeroBuffEMPBullet()
        {
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_141";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _needUpdateFixture = false;
        }

        protected override void createNode()
        {
            base.createNode();
            var radius = DictionaryConvert.floatValue(_config, "radius");
            // The skeleton is at scale 1 for radius 2.2, so a radius of 4.4 gives scale 2.
            node.scale = radius / 2.2f;
        }

        protected override void createFixture()
        {
            // Dividing by node.scale cancels the node's scaling, so the collider's effective
            // radius matches the configured one; node.scale must already be set by createNode.
            var r = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "radius")) / node.scale;
            var circle2DShape = new CircleCollider2DShape(r);
            createFixture(circle2DShape);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Continue;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;
            sa.setAnimationForTrack(0, "ammo1", true);
            triggerSurvive(_config);
        }
    }
}
