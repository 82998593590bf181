/*
 * A ray bullet moves through Prepare, Stay and Over. The status setter starts each stage's
 * animation and resets the timer. update follows the source monster's shoot bone every frame and
 * advances Prepare to Stay, and Over to deletion, once the animation length has passed. Over is
 * entered only from the notification handler that createExtraParts registers and deleteExtraParts
 * removes.
 */
using UnityEngine;
using Spine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    /// <summary>
    /// Ray held at the monster's "shoot" bone (MonsterSkill275): it opens, loops and hurts every
    /// "damageDelay" seconds until its monster posts MonsterRayBulletOverNotification, then closes
    /// and is deleted.
    /// </summary>
    public class MonsterRayBullet : MonsterBullet
    {
        private float _currentDelay;
        /// <summary>
        /// Length of the current one-shot animation; _currentDelay counts up to it.
        /// </summary>
        private float _delay;
        private MonsterRayBulletStatus _status;

        public MonsterRayBullet()
        {
        }

        private MonsterRayBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Assigning the same status returns early, so the animation is not restarted and
                // the timer keeps running.
                if (_status == value)
                {
                    return;
                }
                _status = value;
                _currentDelay = 0;
                if (_status == MonsterRayBulletStatus.Prepare)
                {
                    TrackEntry trackEntry = sa.setAnimationForTrack(0, "ammo1", false);
                    // The length of the opening animation sets how long Prepare lasts before Stay.
                    _delay = trackEntry.Animation.Duration;
                }
                else if (_status == MonsterRayBulletStatus.Stay)
                {
                    // Stay loops with no timer; only the notification ends it.
                    sa.setAnimationForTrack(0, "ammo2", true);
                }
                else if (_status == MonsterRayBulletStatus.Over)
                {
                    // The closing animation deals no damage.
                    _damageObject.damageType = DamageType.None;
                    TrackEntry trackEntry = sa.setAnimationForTrack(0, "ammo3", false);
                    _delay = trackEntry.Animation.Duration;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _needUpdateFixture = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.multiple;
            // When damageDelay is absent, the default of 1 makes the ray hurt once per second.
            _damageObject.damageFrequency = DictionaryConvert.floatValue(_config, "damageDelay", 1f);
            _checkContactSpaceStrings = null;
            // There is no delete animation, because ammo3 already plays through the Over state.
            _deleteAnimeType = BulletDeleteAnimeType.None;
            noticeCenter.Register("MonsterRayBulletOverNotification", this, delegate(NotificationMessage msg) {
                // Only the ray whose monster is the message source closes; rays of other monsters
                // keep going.
                if (msg.Source == sourceUnit)
                {
                    status = MonsterRayBulletStatus.Over;
                }
            });
            status = MonsterRayBulletStatus.Prepare;
        }

        protected override void deleteExtraParts()
        {
            noticeCenter.RemoveRegister("MonsterRayBulletOverNotification", this);
            base.deleteExtraParts();
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Once deletion is flagged, the ray stops following the bone and stops counting time.
            if (deleteLater)
            {
                return;
            }
            // sourceUnit must be a Monster, or the cast throws.
            Monster monster = (Monster)sourceUnit;
            // Without a skeleton animation, the ray keeps its last position.
            if (monster.sa != null)
            {
                setBodyPosition(monster.sa.getBonePosition(baseNode, "shoot"));
            }
            if (_status == MonsterRayBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterRayBulletStatus.Stay;
                }
            }
            else if (_status == MonsterRayBulletStatus.Over)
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
