/*
 * Area bullet that stays on its hero's body center, plays the config track as a Bomb phase and
 * then deletes itself. It uses the LessHero mask, can resist enemy bullets and deals continuous
 * damage while the Bomb phase lasts. The status property takes the Bomb delay from the track's
 * duration, and update counts dt against it before switching to Over.
 */
using GamePlay;
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class HeroCleanBullet : HeroBullet
    {		
        private float _delay;
        private float _currentDelay;
        private HeroCleanBulletStatus _status;

        public HeroCleanBullet()
        {
        }

        /// <summary>
        /// Equal values are ignored. Each change resets the elapsed time and runs the new state's
        /// entry action.
        /// </summary>
        private HeroCleanBulletStatus status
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
                if (_status == HeroCleanBulletStatus.Bomb)
                {
                    var te = sa.setAnimationForTrack(0, _config.stringValue("track"), _config.boolValue("loop"));
                    var animateD = te.Animation.Duration;
                    // Even with a looping track, the delay is one pass of the animation, so Bomb
                    // ends after a single cycle.
                    _delay = animateD;
                }
                else if (_status == HeroCleanBulletStatus.Over)
                {
                    deleteLater = true;
                }
                _status = value;
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _needUpdateFixture = true;
            _animeType = UnitAnimeType.Skeleton;
            canResistEnemyBullet = true;
            maskType = BulletMaskType.LessHero;
        }

        protected override void createNode()
        {
            base.createNode();
            var radius = DictionaryConvert.floatValue(_config, "radius");
            // Scale 1 corresponds to radius 5, so radius 2.5 gives 0.5. This sets the unit's scale
            // property rather than node.scale.
            scale = radius / 5;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Continue;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            status = HeroCleanBulletStatus.Bomb;
        }

        public override void update(float dt)
        {
            base.update(dt);
            var hero = sourceUnit as Hero;
            // If the source is not a Hero, the bullet is not moved and stays where it was created.
            if (hero != null)
            {
                setBodyPosition(hero.bodyCenter);
            }
            if (status == HeroCleanBulletStatus.Bomb)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroCleanBulletStatus.Over;
                }
            }
        }
    }
}
