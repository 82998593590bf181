/*
 * A ship's damaging group skill that passes each boss contact phase (begin, presolve and end) to
 * beginContact.
 */
namespace GamePlay
{
	public class ShipGroupSkill: DamageGroupSkill
	{
		public ShipGroupSkill()
		{
		}

        // boss contact
        public override void beginContactWithBoss(Contact contact)
        {
            beginContact(contact);
        }

        public override void presolveContactWithBoss(Contact contact)
        {
            beginContact(contact);
        }

        public override void endContactWithBoss(Contact contact)
        {
            beginContact(contact);
        }
	}
}
