/*
 * Hero chain-and-ball hitbox driven by the hero's own skeleton. Two bones named in the config mark
 * the hand and the ball. Each midUpdate re-reads them, moves the body to the hand, and reshapes a
 * polygon along the chain plus a circle on the ball. Damage is continuous, and the hitbox can
 * resist enemy bullets. Fixture references and the hero skeleton are cleared before the base tears
 * down the body or the bullet.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class HeroRotatingChainBullet : HeroAttackBullet
    {
        public SkeletonAnimation heroSa;
        Bone _handBone;
        Bone _ballBone;
        PolygonCollider2D _chainFixture;
        CircleCollider2D _ballFixture;

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.None;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _triggerDamageAnimeString = "eft_impact_55.impact3";
            _checkContactSpaceStrings = null;
            canResistEnemyBullet = true;
            maskType = BulletMaskType.None;

            Hero hero = sourceUnit as Hero;
            heroSa = hero.sa;

            string handBoneName = DictionaryConvert.stringValue(_config, "handBone");
            // If a bone is not found, getHandVec or getBallVec falls back to the zero vector.
            _handBone = heroSa.Skeleton.FindBone(handBoneName);

            string ballBoneName = DictionaryConvert.stringValue(_config, "ballBone");
            _ballBone = heroSa.Skeleton.FindBone(ballBoneName);
        }

        protected override void createNode()
        {
            base.createNode();
            // The node starts at the hand, so the fixture offsets are measured from it.
            Vector3 handVec = getHandVec();
            node.position = handVec;
        }

        protected override void createFixture()
        {
            Vector3 handVec = getHandVec();
            Vector3 ballVec = getBallVec();
            float radian = Vector3Convert.radian(handVec, ballVec);
            float dis = Vector3.Distance(handVec, ballVec);

            PolygonCollider2DShape chainShape = new PolygonCollider2DShape();
            // Example: a hand at (0,0) and a ball at (4,0) pass 2 (half the distance) and a centre
            // of (2,0) along the hand-to-ball angle. The width argument is 0.5 here, while
            // midUpdate reshapes with 0.2.
            chainShape.setShape(dis * 0.5f, 0.5f, 0.5f * (ballVec - handVec), radian);
            _chainFixture = createFixture(chainShape);

            CircleCollider2DShape ballShape = new CircleCollider2DShape();
            ballShape.offset = ballVec - handVec;
            // The ball circle has a fixed radius of 0.3 and sits at the ball's offset from the
            // hand.
            ballShape.radius = 0.3f;
            _ballFixture = createFixture(ballShape);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Continue;
        }

        protected override void deleteBody()
        {
            // Fixture references are cleared before the base destroys the body, so they do not
            // outlive their colliders.
            _chainFixture = null;
            _ballFixture = null;
            base.deleteBody();
        }

        public override void deleteNow()
        {
            heroSa = null;
            base.deleteNow();
        }

        public override void midUpdate(float dt)
        {
            Vector3 handVec = getHandVec();
            // The body follows the hand first, and the chain and ball are then expressed relative
            // to it.
            setBodyPosition(handVec);
            Vector3 ballVec = getBallVec();
            float radian = Vector3Convert.radian(handVec, ballVec);
            float dis = Vector3.Distance(handVec, ballVec);
            RigidHelper.setPath(_chainFixture, dis * 0.5f, 0.2f, 0.5f * (ballVec - handVec), radian);
            _ballFixture.offset = ballVec - handVec;
            base.midUpdate(dt);
        }

        Vector3 getHandVec()
        {
            Vector3 handVec = Vector3.zero;

            if (heroSa != null && _handBone != null)
            {
                // Spine bone world coordinates are in skeleton space, so they are taken to world
                // space through heroSa and then into the node's parent space, which is the space
                // the node position uses.
                handVec = new Vector3(_handBone.WorldX, _handBone.WorldY);
                handVec = heroSa.convertToWorldSpace(handVec);
                handVec = node.parent.convertToNodeSpace(handVec);
            }

            return handVec;
        }

        Vector3 getBallVec()
        {
            Vector3 ballVec = Vector3.zero;

            if (heroSa != null && _ballBone != null)
            {
                ballVec = new Vector3(_ballBone.WorldX, _ballBone.WorldY);
                ballVec = heroSa.convertToWorldSpace(ballVec);
                ballVec = node.parent.convertToNodeSpace(ballVec);
            }

            return ballVec;
        }
    }
}
