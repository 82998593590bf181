/*
 * Forwards boss-to-boss contact phases to the skill manager. While presolveContactEnemyCount is
 * positive, each contact is disabled first but is still forwarded.
 */
using DG.Tweening;

namespace GamePlay {
	public partial class Boss {
		public virtual void presolveContactWithBoss(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			skillManager.presolveContactWithBoss(contact);
		}
		public virtual void beginContactWithBoss(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			skillManager.beginContactWithBoss(contact);
		}
		public virtual void endContactWithBoss(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			skillManager.endContactWithBoss(contact);
		}
	}//class
}//namespace
