/*
 * Fills in fixed shot-bullet settings for this skill family. When a y value is present, it moves
 * the shot point to that height, given as a fraction of the battle space box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class ToadChildSkill : StageCounter {
		public override void updateShotBulletProperty(Dictionary<string, object> parameters) {
			parameters ["nodeFixAngle"] = 0;
			parameters ["bodyFixRadian"] = 0;
			parameters ["spineKey"] = "eft_ammo_125";
			parameters ["track"] = "ammo1";
			parameters ["loop"] = true;
			parameters["className"] = "ToadChildShotBullet";
			if (parameters.containsKey ("y")) {
				float y = parameters ["y"].toFloat (0f);
				Vector3 point = parameters.vector3Value ("point");
				BattleData battleData = this.battleData;
				Rect spaceBox = battleData.spaceBox;
				// y is a fraction of the space height: y 0.5 in a box with y 2 and height 10 gives
				// 7. The point's x is kept and z becomes 0.
				point = new Vector3 (point.x, y * spaceBox.height + spaceBox.y);
				parameters ["point"] = point;
			}
		}
	}
}
