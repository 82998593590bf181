/*
 * Forwards ship contact phases to the skill manager, but only when the ship's collider is the
 * center collider. While presolveContactEnemyCount is positive, contacts are disabled in every
 * phase. This happens before the collider filter, so contacts with other ship colliders are
 * disabled too.
 */
using DG.Tweening;

namespace GamePlay {
	public partial class Boss {
		public virtual void presolveContactWithShip(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// Contacts with ship colliders other than the center one are not forwarded in any
			// phase.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.presolveContactWithShip(contact);
		}
		public virtual void beginContactWithShip(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// The same center-collider filter applies when contact begins.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.beginContactWithShip(contact);
		}
		public virtual void endContactWithShip(Contact contact) {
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
			skillManager.endContactWithShip(contact);
		}
	}//class
}//namespace
