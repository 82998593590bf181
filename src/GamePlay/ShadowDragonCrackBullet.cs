/*
 * A stationary boss crack that runs a two-step life. Stay plays "ammo1" then "ammo2" for the
 * configured "duration". Over plays "ammo3" for one animation length and then marks the bullet for
 * deletion. The status setter picks each phase's animation and sets _delay, and update counts
 * _currentDelay up against it.
 */
using UnityEngine;

namespace GamePlay
{
    public class ShadowDragonCrackBullet : BossBullet
    {
        /// <summary>
        /// Setting a new status resets _currentDelay and sets _delay for that phase; setting the
        /// same status again does nothing.
        /// </summary>
        private ShadowDragonCrackBulletStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _status = value;
                _currentDelay = 0.0f;
                if (_status == ShadowDragonCrackBulletStatus.Stay)
                {
                    string[] animes = { "ammo1", "ammo2" };
                    sa.runSeriesAnimation(animes);
                    // Stay lasts as long as the config "duration", not the animation length.
                    _delay = DictionaryConvert.floatValue(_config, "duration");
                }
                else if (_status == ShadowDragonCrackBulletStatus.Over)
                {
                    // Stops the Stay animation series before "ammo3" replaces it.
                    INodeAction.stopActionByTag(sa, CommonDefine.Animate);
                    var track = sa.setAnimationForTrack(0, "ammo3", loop: true);
                    // Over waits exactly one play of "ammo3" before deletion.
                    _delay = track.Animation.Duration;
                }                
            }
        }


        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            Boss boss = (Boss)sourceUnit;
            _animeSkeletonName = boss.isRage ? "eft_ammo_160" : "eft_ammo_110";
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;
            maskType = BulletMaskType.None;
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // Multiple damage applies for as long as the crack stays.
            _damageObject.damageType = DamageType.multiple;
            // Starting in Stay begins the countdown from createExtraParts.
            status = ShadowDragonCrackBulletStatus.Stay;
        }

        public override void update(float dt)
        {//override
            base.update(dt);
            if (_status == ShadowDragonCrackBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ShadowDragonCrackBulletStatus.Over;
                }
            }
            else if (_status == ShadowDragonCrackBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Deletion is deferred through deleteLater rather than done inside update.
                    deleteLater = true;
                }
            }
        }



        private float _currentDelay;
        private float _delay;
        private ShadowDragonCrackBulletStatus _status;
    }
}
