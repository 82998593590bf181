/*
 * Bomb area that HeroBuffSkill7Bullet spawns. It replays its boom animation while an effect-time
 * budget lasts, then fades out and deletes itself. A status property drives it. Entering Prepare
 * jumps straight to Animate, Animate plays the boom and uses its duration as the delay, and update
 * accumulates dt against that delay. Each completed boom subtracts one animation length from the
 * budget, and once the budget is negative the bomb fades over AttackOver and ends in Over.
 */
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class HeroBuffSkill7BombBullet : HeroBullet
    {
        private float _currentDelay;
        private float _delay;
        private float _effectTime;
        private HeroBuffSkill7BombBulletStatus _status;

        public HeroBuffSkill7BombBullet()
        {
        }

        /// <summary>
        /// Setting the current value does nothing. Any other value resets the elapsed time and runs
        /// that state's entry action. Because of this, update goes Animate to Prepare to Animate to
        /// replay the boom; a direct Animate-to-Animate set would be ignored.
        /// </summary>
        private HeroBuffSkill7BombBulletStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _status = value;
                _currentDelay = 0;
                if (_status == HeroBuffSkill7BombBulletStatus.Prepare)
                {
                    status = HeroBuffSkill7BombBulletStatus.Animate;
                }
                else if (_status == HeroBuffSkill7BombBulletStatus.Animate)
                {
                    // The delay is exactly one pass of the non-looping boom animation.
                    var te = sa.setAnimationForTrack(0, "boom1", false);
                    var animateD = te.Animation.Duration;
                    _delay = animateD;
                }
                else if (_status == HeroBuffSkill7BombBulletStatus.AttackOver)
                {
                    _damageObject.damageType = DamageType.None;
                    // The length of the fade in seconds; update ramps the opacity down over it.
                    _delay = 0.5f;
                }
                else if (_status == HeroBuffSkill7BombBulletStatus.Over)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_boom_9";
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _needUpdateFixture = true;
        }

        protected override void createNode()
        {
            base.createNode();
            var radius = DictionaryConvert.floatValue(_config, "radius");
            // Scale 1 corresponds to radius 3.5, so radius 7 gives scale 2.
            node.scale = radius / 3.5f;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Continue;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;
            // Defaults to Mathf.Epsilon, so when the value is missing exactly one boom plays
            // before the fade.
            _effectTime = DictionaryConvert.floatValue(_config, "effectTime", Mathf.Epsilon);
            // Starting only works if _status does not already equal Prepare, because the
            // equal-value guard would skip the entry actions.
            status = HeroBuffSkill7BombBulletStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == HeroBuffSkill7BombBulletStatus.Animate)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // For example, effectTime 1.0 with a 0.4 s boom leaves 0.6, then 0.2, then
                    // -0.2, so three booms play before AttackOver.
                    _effectTime -= _delay;
                    if (_effectTime < 0)
                    {
                        status = HeroBuffSkill7BombBulletStatus.AttackOver;
                    }
                    else
                    {
                        status = HeroBuffSkill7BombBulletStatus.Prepare;
                    }
                }
            }
            else if (_status == HeroBuffSkill7BombBulletStatus.AttackOver)
            {
                _currentDelay += dt;
                // Opacity falls linearly from 1 to 0 over the 0.5 s fade; at 0.25 s it is 0.5.
                // Clamp01 keeps the last frame from going negative.
                var opacity = Mathf.Clamp01(1 - (_currentDelay/_delay));
                sa.opacity = opacity;
                if (_currentDelay >= _delay)
                {
                    status = HeroBuffSkill7BombBulletStatus.Over;
                }
            }
        }
    }
}
