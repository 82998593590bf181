/*
 * Base class for these skills; it holds at most one attached bullet at a time. The bullet is
 * created at the unit's position using the shared bullet properties, and it is marked for deletion
 * when removed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class ToadKnightSkill : StageCounter {
		private Unit _bullet;

		public override void stop() {
			// Removing the bullet here also covers a skill that is stopped before it reaches its
			// Over state.
			removeAttachBullet ();
			base.stop ();
		}

		protected virtual void createAttachBullet() {
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters ["point"] = unit.position;
			updateBulletProperty (parameters);
			_bullet = unitMgr.createUnit (UnitGroup.Bullet, "ToadKnightAttachBullet", parameters);
		}

		protected virtual void removeAttachBullet() {
			if (_bullet != null) {
				_bullet.deleteLater = true;
				_bullet = null;
			}
		}
	}
}
