/*
 * Turns a requested "protect" bullet into a ToadMomProtectBullet unit placed at a bone point; any
 * other key creates nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class ToadMomSkill : StageCounter {
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
			// Only the "protect" key spawns anything; other keys are ignored.
			if (key == "protect") {
				createProtectbullet (bulletObj);
			}
		}

		private void createProtectbullet(Dictionary<string, object> bulletObj) {
			Dictionary<string, object> parameters = bulletObj.copy ();
			Vector3 point = getBonePointByOtherConfig ();
			// The point is set before updateBulletProperty runs, so that update already sees the
			// bone position.
			parameters ["point"] = point;
			updateBulletProperty (parameters, "protect");
			unitMgr.createUnit (UnitGroup.Bullet, "ToadMomProtectBullet", parameters);
		}
	}
}
