/*
 * Mud mask that grows in, stays for a configured time and fades out, dealing repeated damage and
 * resisting enemy bullets. status runs Prepare → Stay → Over, each with its own _delay. Unlike the
 * other bullets here, Over is an animated fade, and update marks the bullet for deletion only
 * after "petskills3" ends.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class MudMaskBullet : MonsterBullet
    {
        private float _currentDelay;

        private float _delay;

        private MudMaskBulletStatus _status;

        public MudMaskBullet()
        {
        }

        private MudMaskBulletStatus status
        {
            get
            {
                return _status;
            }

            set
            {
                if (_status == value)
                {
                    return;
                }

                // Restarts the timer on each real state change.
                _currentDelay = 0;

                _status = value;

                if (_status == MudMaskBulletStatus.Prepare)
                {
                    TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "petskills1", false);

                    _delay = fTrackEntry.Animation.Duration;
                }
                else if (_status == MudMaskBulletStatus.Stay)
                {
                    sa.setAnimationForTrack(0, "petskills2", true);

                    // Stay lasts the configured "duration" while "petskills2" loops.
                    _delay = DictionaryConvert.floatValue(_config, "duration");
                }
                else if (_status == MudMaskBulletStatus.Over)
                {
                    TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "petskills3", false);

                    _delay = fTrackEntry.Animation.Duration;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();

            // Set here in prepareCreate instead of Awake as in the other bullets.
            _needUpdateFixture = true;

            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_petskills_28";

            _deleteAnimeType = BulletDeleteAnimeType.None;
            _damageObject.damageType = DamageType.multiple;

            canResistEnemyBullet = true;

            _checkContactSpaceStrings = null;

            _triggerDamageAnimeString = "eft_impact_57.impact1";

            // Unique to this bullet among those shown; other code reads this flag.
            _animeAddSpineData = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            status = MudMaskBulletStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MudMaskBulletStatus.Prepare)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = MudMaskBulletStatus.Stay;
                }
            }
            else if (_status == MudMaskBulletStatus.Stay)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = MudMaskBulletStatus.Over;
                }
            }
            else if (_status == MudMaskBulletStatus.Over)
            {
                // Over is still timed; deletion waits until the fade animation has played out.
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
        }
    }
}
