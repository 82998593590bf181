/*
 * Monster area effect that lasts one play of its petskills1 animation. It enters Bomb at creation,
 * counts elapsed time in update and marks itself for deletion when the clip ends. The hit area is
 * a circle sized from the config range, and the node is scaled from the same value. It can resist
 * enemy bullets and counts the units it hit that are left waiting for deletion.
 */
using Spine;

namespace GamePlay
{
    public class BearWhiteRoarBullet : MonsterBullet
    {
        float _delay;
        float _currentDelay;
        int _killMinionCount;

        BearWhiteRoarBulletStatus _status;

        BearWhiteRoarBulletStatus status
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

                _status = value;
                _currentDelay = 0f;

                if (_status == BearWhiteRoarBulletStatus.Bomb)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "petskills1", false);
                    _delay = te.Animation.Duration;
                }
                else if (_status == BearWhiteRoarBulletStatus.Over)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_petskills_16";
            canResistEnemyBullet = true;
            maskType = BulletMaskType.None;
        }

        protected override void createFixture()
        {
            // The collider radius uses range converted by FloatConvert.toMP, while createNode
            // scales the node from the unconverted value.
            float range = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "range"));
            CircleCollider2DShape shape = new CircleCollider2DShape(range);
            createFixture(shape);
        }

        protected override void createNode()
        {
            base.createNode();
            float range = DictionaryConvert.floatValue(_config, "range");
            // Example: a range of 20 gives a scale of 2, and a range of 10 keeps the art at scale
            // 1.
            scale = range / 10f;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _triggerDamageAnimeString = "eft_impact_57.impact1";
            // Entering Bomb here means the lifetime timer runs from the first update.
            status = BearWhiteRoarBulletStatus.Bomb;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (status == BearWhiteRoarBulletStatus.Bomb)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = BearWhiteRoarBulletStatus.Over;
                }
            }
        }

        protected override void presolveDelete()
        {
            base.presolveDelete();
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            base.triggerTargetDamageByContact(unit, contact);

            // This is checked after base has applied the damage, so a unit counted here is one
            // that this hit left waiting for deletion.
            if (unit.waitingDelete)
            {
                _killMinionCount++;
            }
        }
    }
}
