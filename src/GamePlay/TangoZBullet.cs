/*
 * Delays a bullet, then drops it. createExtraParts enters Prepare, which reads prepareTime into
 * _delay. update adds each frame's dt until that delay passes, then switches to Stay, whose setter
 * gives a one-time downward velocity from the configured speed. After Stay, update does no more
 * timing.
 */
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Waits for prepareTime, then falls straight down at the configured speed.
    /// </summary>
    public class TangoZBullet : BossBullet
    {
        private TangoZBulletStatus status
        {
            get { return _status; }
            set
            {
                // Each assignment resets the timer, even one that sets the same state again,
                // because nothing skips repeated values.
                _status = value;
                _currentDelay = 0.0f;
                if (_status == TangoZBulletStatus.Prepare)
                {
                    _delay = DictionaryConvert.floatValue(_config, "prepareTime");
                }
                else if (_status == TangoZBulletStatus.Stay)
                {
                    // 固定方向下落
                    float speed = DictionaryConvert.floatValue(_config, "speed");
                    // FC.PI_2 times 3 is three quarters of a turn, which points straight down.
                    updateLinearVelocity(speed, FC.PI_2 * 3);
                }
            }
        }


        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = ((Boss)sourceUnit).isRage ? "eft_ammo_169" : "eft_ammo_82";
            _fixAngleType = FixAngleType.None;
        }


        protected override void createNode()
        {//override
            base.createNode();
            sa.setAnimationForTrack(0, "ammo1", loop: true);
            // The reverse flag flips only the sprite; the fall direction set in Stay stays
            // straight down.
            if (DictionaryConvert.boolValue(_config, "reverse"))
            {
                // Mirrors the sprite horizontally when reverse is set.
                node.scaleX = -1.0f;
            }
        }


        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // 不与其他冲撞体发生碰撞
            _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceBStrings;
            // Entering Prepare here starts the countdown that update advances.
            status = TangoZBulletStatus.Prepare;
        }

        public override void update(float dt)
        {//override
            base.update(dt);
            if (_status == TangoZBulletStatus.Prepare)
            {
                _currentDelay += dt;
                // Example: with prepareTime 0.5 and dt 0.2, the total reaches 0.6 on the third
                // frame, which switches to Stay. A prepareTime of 0 switches on the first update.
                if (_currentDelay >= _delay)
                {
                    status = TangoZBulletStatus.Stay;
                }
            }
        }


        private float _currentDelay;
        private float _delay;
        private TangoZBulletStatus _status;
    }
}
