/*
 * Forwards monster contact phases to the skill manager, but only when the monster's collider is
 * the center collider. While presolveContactEnemyCount is positive, contacts are disabled in every
 * phase. This happens before the collider filter, so contacts with other monster colliders are
 * disabled too.
 */
using DG.Tweening;

namespace GamePlay {
	public partial class Boss {
		public virtual void presolveContactWithMonster(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// Contacts with monster colliders other than the center one are not forwarded in any
			// phase.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.presolveContactWithMonster(contact);
		}
		public virtual void beginContactWithMonster(Contact contact) {
			if(presolveContactEnemyCount > 0) {
				contact.setEnabled(false);
			}
			// The same center-collider filter applies when contact begins.
			var colliderName = contact.otherColliderName;
			var colliderCenter = Lowercase.Center;
			if(!StringConvert.equals(colliderName, colliderCenter)) {
				return;
			}
			skillManager.beginContactWithMonster(contact);
		}
		public virtual void endContactWithMonster(Contact contact) {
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
			skillManager.endContactWithMonster(contact);
		}
	}//class
}//namespace
