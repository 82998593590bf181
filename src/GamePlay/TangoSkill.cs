/*
 * Shared bullet setup for the Tango boss skills. The "drop" key spawns a falling bullet at a
 * configured x and a fixed height in the boss room. Shot bullets take a look that depends on the
 * boss's rage state, and each shot plays a sound before the base class fires it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class TangoSkill : StageCounter {
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
			if (key == "drop") {
				createDropBullet(bulletObj);
			}
		}
		
		public override void updateShotBulletProperty(Dictionary<string, object> parameters) {
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["spineKey"] = ((Boss)unit).isRage ? "eft_ammo_169" : "eft_ammo_82";
			parameters["track"] = "ammo2";
			parameters["loop"] = true;
		}

		/// <summary>
		/// Builds the same spawn as TangoSecondSkill.createBullet, except that no prepareTime is
		/// set.
		/// </summary>
		private void createDropBullet(Dictionary<string, object> bulletObj) {
			Boss boss = (Boss)unit;
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			
			float x = DictionaryConvert.floatValue(bulletObj, "x", 0.0f);
			float y = 1.1f;
			Vector3 point = boss.getRoomVec(x, y);
			
			parameters["point"] = point;
			updateBulletProperty(parameters, "drop");
			unitMgr.createUnit(UnitGroup.Bullet, "TangoZBullet", parameters);
		}

		public override void createShotBullet(Dictionary<string, object> bulletObj)
		{
			soundManager.addSound("BossCounterTangoShoot");
			base.createShotBullet(bulletObj);
		}
	}
}
