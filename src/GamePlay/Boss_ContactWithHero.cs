/*
 * Forwards hero contact phases to the skill manager, but only when the hero's collider is the
 * center collider. While presolveContactEnemyCount is positive, contacts are disabled in every
 * phase. This happens before the collider filter, so contacts with other hero colliders are
 * disabled too.
 */
using DG.Tweening;

namespace GamePlay {
	public partial class Boss {
		public virtual void presolveContactWithHero(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// Contacts with hero colliders other than the center one are not forwarded in any
			// phase.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.presolveContactWithHero(contact);
		}
		public virtual void beginContactWithHero(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// The same center-collider filter applies when contact begins.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.beginContactWithHero(contact);
		}
		public virtual void endContactWithHero(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// The same center-collider filter applies when contact ends, so begin and end events
			// stay paired for the skill manager.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.endContactWithHero(contact);
		}
	}//class
}//namespace
