/*
 * Runs a two-step timer on a boss shot: createExtraParts enters Prepare, whose setter plays ammo1
 * once and stores its length as the delay, and update adds each frame's time until that delay is
 * reached, then switches to Stay. Stay's setter loops ammo2 and starts the homing locus; it sets
 * no delay, and nothing in this class deletes the shot.
 */
using UnityEngine;
using Spine;
using GameLib;

namespace GamePlay
{
    /// <summary>
    /// Homing shot: plays an opening animation in place, then loops its flight animation and starts
    /// following.
    /// </summary>
    public class OldDaddyHomingFollowBullet : BossBullet 
    {

        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Read directly in update, so checking the state never reruns the setter's side effects.
        /// </summary>
        private OldDaddyHomingFollowBulletStatus _status;

        public OldDaddyHomingFollowBullet()
        {

        }

        private OldDaddyHomingFollowBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == OldDaddyHomingFollowBulletStatus.Prepare)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo1", false);
                    // For example, a 0.4 second ammo1 moves to Stay on the first update where the
                    // summed dt reaches 0.4.
                    _delay = te.Animation.Duration;  
                }
                else if (_status == OldDaddyHomingFollowBulletStatus.Stay)
                {
                    sa.setAnimationForTrack(0, "ammo2", true);
                    // Homing starts only after the opening animation, so the shot holds still
                    // while it forms.
                    triggerLocus(_config, LocusType.HomingFollow);
                }
            }
        }

        protected override void prepareCreate()
        {

            base.prepareCreate();
            _animeSkeletonName = "eft_ammo_103";
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createExtraParts()
        {

            base.createExtraParts();
            status = OldDaddyHomingFollowBulletStatus.Prepare;
        }

        public override void update(float dt)
        {

            base.update(dt);
            // Only Prepare is timed, so the Stay setter, and with it the locus, runs once.
            if (_status == OldDaddyHomingFollowBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = OldDaddyHomingFollowBulletStatus.Stay;
                }
            }
        }
    }
}
