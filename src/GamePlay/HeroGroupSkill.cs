/*
 * A hero's damaging group skill that also reacts to bosses, passing each boss contact phase
 * (begin, presolve and end) to beginContact.
 */
namespace GamePlay
{
	public class HeroGroupSkill: DamageGroupSkill
	{
		public HeroGroupSkill()
		{
		}

        // contact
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
