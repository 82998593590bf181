/*
 * Slime boss stages use this to build their bullets. Each create call copies the bullet config and
 * fills in the boss's bullet point, source unit, skill id, an effect key chosen by rage and the
 * next ammo track, then hands the result to the unit manager. Shot bullets fire one straight
 * bullet per configured angle, while homing bullets get a random launch angle. Both stage classes
 * pick which of these to call for each round tag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SlimeCounter : StageCounter {
		// Boss攻击状态
		public static string BossTrackSlimeAtkPrepare = "SlimeAtkPrepare";
		public static string BossTrackSlimeAtk = "SlimeAtk";
		public static string BossTrackSlimeAtkOver = "SlimeAtkOver";
		/// <summary>
		/// Starts at zero and is shared by shot and homing bullets, so four bullets in a row get
		/// ammo1, ammo2, ammo3, ammo1.
		/// </summary>
		protected int currentCount;
		
		public SlimeCounter() : base() {}

		/// <summary>
		/// Each read advances the counter, cycling ammo1, ammo2, ammo3 across bullets.
		/// </summary>
		protected string bulletAnimationName {
			get {
				string name = "ammo" + (currentCount % 3 + 1);
				currentCount ++;
				return name;
			}
		}

		public override void createShotBullet(Dictionary<string, object> bulletObj)
		{
			// One bullet per configured angle, in degrees, converted to radians below.
			List<object> angles = bulletObj.listValue("angle");
			foreach (object angleO in angles) {
				createShotBullet(bulletObj, angleO.toFloat());
			}
		}

		protected void createShotBullet(Dictionary<string, object> bulletObj, float angle)
		{
			Boss boss = (Boss)unit;
			Vector3 point = boss.getBulletPoint(_otherConfigName);
			
			Dictionary<string, object> parameters = bulletObj.copy<string, object>();
			parameters["point"] = point;
			parameters["targetRadian"] = angle.toRadian();
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			// Rage is checked as each bullet is made, so bullets fired after the boss enrages
			// switch effect.
			parameters["spineKey"] = ((Boss)unit).isRage ? "eft_ammo_170" : "eft_ammo_63";
			parameters["track"] = bulletAnimationName;
			parameters["loop"] = true;
			parameters["number"] = _config["number"];
			// The key is only set when the boss data has a box for this config name; otherwise it
			// stays absent.
			BulletCollisionBoxObject collisionBox = boss.data.getBulletCollisionBox(_otherConfigName);
			if (collisionBox != null) {
				parameters["collisionBox"] = collisionBox;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "SlimeBossBullet", parameters);
		}

		/// <summary>
		/// A count of zero or less creates no bullets. Each bullet rolls its own random offset and
		/// takes the next ammo track.
		/// </summary>
		protected void createHomingBullets(Dictionary<string, object> bulletObj)
		{
			int count = bulletObj.intValue("count");
			for (int i = 0; i < count; i ++) {
				createHomingBullet(bulletObj);
			}
		}

		public override void createHomingBullet(Dictionary<string, object> bulletObj)
		{
			Boss boss = (Boss)unit;
			Vector3 point = boss.getBulletPoint(_otherConfigName);
			
			Dictionary<string, object> parameters = bulletObj.copy<string, object>();
			// Random launch offset within plus or minus a quarter of pi around the facing
			// direction.
			float dr = FloatConvert.toWDRandomMINUS11(FC.PI_4);
			parameters["point"] = point;
			parameters["sourceUnit"] = unit;
			parameters["skillId"] = skillId;
			parameters["spineKey"] = ((Boss)unit).isRage ? "eft_ammo_170" : "eft_ammo_63";
			parameters["track"] = bulletAnimationName;
			parameters["loop"] = true;
			// Faces right when the node is not mirrored, otherwise left.
			parameters["startRadian"] = (boss.node.scaleX > 0 ? 0 : FC.PI) + dr;
			parameters["number"] = _config["number"];
			BulletCollisionBoxObject collisionBox = boss.data.getBulletCollisionBox(_otherConfigName);
			if (collisionBox != null) {
				parameters["collisionBox"] = collisionBox;
			}
			unitMgr.createUnit(UnitGroup.Bullet, "BossHomingMissileSkeletonBullet", parameters);
		}
	}
}
