/*
 * Hero attack bullet that stays fixed on its source unit's body centre and lasts one run of the
 * animation named by the config track. Creation puts it into Attack, whose setter starts the clip
 * and records its duration. Update moves it to Over, which marks it for deletion, once that time
 * has passed. The hit effect is chosen once per bullet between two impact variants.
 */
using Spine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class HeroChainBullet : HeroAttackBullet
    {
        public HeroChainBullet()
        {
            _needUpdateFixture = true;
        }

        float _currentDelay;
        float _delay;
        HeroChainBulletStatus _status;

        HeroChainBulletStatus status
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

                _currentDelay = 0f;
                _status = value;

                if (_status == HeroChainBulletStatus.Attack)
                {
                    // The recorded duration covers one pass of the clip even when loop is true, so
                    // a looping track still ends the bullet after one cycle.
                    TrackEntry te = sa.setAnimationForTrack(0, DictionaryConvert.stringValue(_config, "track"), DictionaryConvert.boolValue(_config, "loop"));
                    _delay = te.Animation.Duration;
                }
                else if (_status == HeroChainBulletStatus.Over)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _checkContactSpaceStrings = null;
            // A random value in the range -1 to 1 that is above zero picks impact1, otherwise
            // impact2; the choice is fixed for this bullet's lifetime.
            _triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1f) > 0 ? "eft_impact_55.impact1" : "eft_impact_55.impact2";
            canResistEnemyBullet = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Single;
            status = HeroChainBulletStatus.Attack;
        }

        protected override void deleteExtraParts()
        {
            base.deleteExtraParts();
        }

        private void prisonerSkinSkillAttack(NotificationMessage msg)
        {
            deleteLater = true;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == HeroChainBulletStatus.Attack)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroChainBulletStatus.Over;
                }
            }
        }

        public override void midUpdate(float dt)
        {
            // The body is moved before base.midUpdate so the base works with the position at the
            // source. With no source, the body keeps its last position.
            if (sourceUnit != null)
            {
                setBodyPosition(sourceUnit.bodyCenter); //固定身体位置
            }

            base.midUpdate(dt);
        }
    }
}
