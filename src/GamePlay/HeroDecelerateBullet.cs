/*
 * Hero bullet with a looping ammo4 animation that is pinned to its source unit's body centre and
 * deals no contact damage. It passes beginContactBySingle to the base only for units in the Hero
 * group. Contacts with no unit, or with a DishwasherAimBullet, are dropped.
 */
namespace GamePlay
{
    public class HeroDecelerateBullet : HeroBullet
    {
        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_92";
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _needUpdateFixture = true;
            maskType = BulletMaskType.None;
        }

        protected override void createNode()
        {
            base.createNode();
            sa.setAnimationForTrack(0, "ammo4", true);
        }

        protected override void updateNodePosition()
        {
            // Replaces the base node positioning, so sourceUnit must be set whenever this runs.
            setBodyPosition(sourceUnit.bodyCenter); //固定身体位置
        }

        public override void beginContactBySingle(Contact contact)
        {
            Unit unit = contact.otherUnit;

            if (unit == null)
            {
                return;
            }

            // The filter matches on the runtime class name, so it stops applying if that class is
            // renamed.
            string name = contact.otherUnit.GetType().Name;

            if (name == "DishwasherAimBullet")
            {
                return;
            }

            if (unit.group != UnitGroup.Hero)
            {
                return;
            }

            base.beginContactBySingle(contact);
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            //do nothing
        }
    }
}
