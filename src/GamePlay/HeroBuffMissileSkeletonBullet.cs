/*
 * Skeleton buff bullet that plays the config's track, moves on a straight locus and picks one of
 * four diagonal contact-check string sets from the sign of its body velocity at creation.
 */
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class HeroBuffMissileSkeletonBullet : HeroBuffBullet
    {
        public HeroBuffMissileSkeletonBullet()
        {
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createNode()
        {
            base.createNode();
            // The config must supply "track" and "loop"; the animation goes on track 0.
            sa.setAnimationForTrack(0, _config["track"].toString(), _config.boolValue("loop"));
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            triggerLocus(_config, LocusType.Line);

            // The velocity is sampled once, after triggerLocus, so a later change of direction
            // does not change the chosen strings.
            var velocity = (Vector3)getBodyVelocity();

            // Each velocity component's sign picks the set: (+,+) RT, (+,-) RB, (-,+) LT, (-,-)
            // LB. If either component is exactly zero, no branch matches and the inherited value
            // stays.
            if (velocity.x > 0 && velocity.y > 0)
            {
                _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceRTStrings;
            }
            else if (velocity.x > 0 && velocity.y < 0)
            {
                _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceRBStrings;
            }
            else if (velocity.x < 0 && velocity.y > 0)
            {
                _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLTStrings;
            }
            else if (velocity.x < 0 && velocity.y < 0)
            {
                _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLBStrings;
            }
        }
    }
}
