/*
 * Hero punch hitbox with no animation of its own. It borrows the hero's skeleton animation,
 * attaches its skeleton body to the hero's node under the name punch, and stays on the hero's body
 * centre on every midUpdate. Damage numbers are multistage, and updateDamageIndex steps to the
 * next stage.
 */
namespace GamePlay
{
    public class HeroOnePunchBullet : HeroAttackBullet
    {
        public int damageIndex;

        public HeroOnePunchBullet()
        {
            _needUpdateFixture = true;
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _skeletonBody.unitNode = sourceUnit.node;
            _skeletonBody.name = "punch";
            _animeType = UnitAnimeType.None;
            // The source must be a Hero; otherwise the cast yields null before sa is read.
            Hero hero = sourceUnit as Hero;
            sa = hero.sa;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _checkContactSpaceStrings = null;
            canResistEnemyBullet = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            setBodyPosition(sourceUnit.bodyCenter); //固定身体位置
            _damageObject.damageType = DamageType.Single;
            _numberObject.numberType = NumberType.Multistage;
        }

        public override void midUpdate(float dt)
        {
            if (sourceUnit != null)
            {
                setBodyPosition(sourceUnit.bodyCenter); //固定身体位置
            }

            base.midUpdate(dt);
        }

        public void updateDamageIndex()
        {
            // The damage object's deleteContact and deleteDamageUnit run before the stage
            // advances. Example: the first call sets damageIndex to 1 and numberIndex to 0.
            _damageObject.deleteContact();
            _damageObject.deleteDamageUnit();
            damageIndex++;
            _numberObject.numberIndex = (damageIndex - 1);
        }
    }
}
