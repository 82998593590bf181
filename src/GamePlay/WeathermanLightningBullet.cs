/*
 * Runs a lightning strike spawned by the boss cloud. It stays hidden for the config "prepareTime"
 * (default 0), then appears, plays "ammo1" once, turns to "targetRadian", and is deleted when the
 * animation ends. update() moves it from Prepare to Stay, and the status setter applies each
 * state's visibility, delay and angle.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public enum WeathermanLightningBulletStatus {
        Prepare,
        Stay
    }

    public class WeathermanLightningBullet : BossBullet
    {
        protected float _currentDelay;
        protected float _delay;

        public WeathermanLightningBullet ()
        {
        }

        protected WeathermanLightningBulletStatus _status;
        private WeathermanLightningBulletStatus status {
            get {
                return _status;
            }
            // There is no equality check, so each assignment restarts the state's timer and entry
            // actions.
            set {
                _status = value;
                _currentDelay = 0;
                if (_status == WeathermanLightningBulletStatus.Prepare) {
                    visible = false;
                    _delay = DictionaryConvert.floatValue (_config, "prepareTime", 0);
                } else if (_status == WeathermanLightningBulletStatus.Stay) {
                    visible = true;
                    TrackEntry te = sa.setAnimationForTrack (0, "ammo1", false);
                    _delay = te.Animation.Duration;
                    fixAngle (DictionaryConvert.floatValue (_config, "targetRadian", 0));
                }
            }
        }

        protected override void prepareCreate ()
        {
            base.prepareCreate ();

            _deleteAnimeType = BulletDeleteAnimeType.None;

            _animeSkeletonName = "eft_ammo_105";
            _animeType = UnitAnimeType.Skeleton;

            _checkContactSpaceStrings = null;
            // Continuous damage with no contact-space checks and no delete animation; the bullet
            // leaves as soon as "ammo1" ends.
            _damageObject.damageType = DamageType.Continue;
            maskType = BulletMaskType.BgLessHero;
        }

        protected override void createExtraParts ()
        {
            base.createExtraParts ();

            // The skeleton is offset downward inside the node by FloatConvert.toMP(0.4f).
            sa.position = new Vector3 (0, -FloatConvert.toMP(0.4f));
            status = WeathermanLightningBulletStatus.Prepare;
        }

        public override void update (float dt)
        {
            base.update (dt);
            if (_status == WeathermanLightningBulletStatus.Prepare) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = WeathermanLightningBulletStatus.Stay;
                }
            } else if (_status == WeathermanLightningBulletStatus.Stay) {
                _currentDelay += dt;
                
                if (_currentDelay >= _delay) {
                    deleteLater = true;
                }
            }
        }
    }
}
