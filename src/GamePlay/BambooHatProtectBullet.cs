/*
 * A long-lived shield bullet that runs two timed phases: Stay plays a series animation for the
 * configured duration, then Over plays a closing animation and deletes the bullet when that ends.
 * The status setter loads each phase's delay and restarts the timer, and update only counts time
 * against it. It deals no damage, faces by its source's horizontal flip and shows a mixed hurt
 * effect on its root bone.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class BambooHatProtectBullet : BossMissileSkeletonBullet
    {
        float _currentDelay = 0;
        float _delay = 0;
        BambooHatProtectBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // There is no same-value guard, so reassigning a status restarts its animation and
                // timer.
                _status = value;
                if (_status == BambooHatProtectBulletStatus.Stay)
                {
                    string[] keyGroup = new string[] { "ammo5", "ammo6" };
                    sa.runSeriesAnimation(keyGroup);

                    _delay = DictionaryConvert.floatValue(_config, "duration");
                }
                else if (_status == BambooHatProtectBulletStatus.Over)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo7", false);
                    // Over lasts exactly as long as the closing animation, so deletion waits for
                    // it to finish.
                    _delay = te.Animation.Duration;
                }
                _currentDelay = 0;
            }
        }
        BambooHatProtectBulletStatus _status;

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeSkeletonName = "eft_ammo_116";
            maskType = BulletMaskType.None;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;

            _mixHurtEffect = true;

        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            _damageObject.damageType = DamageType.None;

            maxLives = float.MaxValue;
            currentLives = maxLives;

            _mixHurtEffectObj = new UnitMixEffectObject();
            _mixHurtEffectObj.parentSa = sa;
            _mixHurtEffectObj.boneName = "root";
            _mixHurtEffectObj.saName = _animeSkeletonName;
            _mixHurtEffectObj.animationName = "ammo8";

            // Faces angle 0 when the source's scaleX is positive, otherwise it is turned by PI.
            fixAngle(sourceUnit.scaleX > 0 ? 0 : FC.PI);
            status = BambooHatProtectBulletStatus.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == BambooHatProtectBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatProtectBulletStatus.Over;
                }
            }
            else if (_status == BambooHatProtectBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
        }
    }
}
