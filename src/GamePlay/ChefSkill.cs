/*
 * Builds the parameter dictionaries for the chef's bullets. createOtherBullet sends the "parabola"
 * and "sunlight" keys to their builders. The update*BulletProperty overrides fill in the animation
 * URL and class name for shot, aim and homing bullets, taking the rage variant whenever the boss's
 * isRage is set. Each builder writes into a copy of bulletObj rather than into bulletObj itself,
 * adding the start point, parent or trajectory fields. _sunlights is created in initialize and
 * emptied in stop, and it holds only the sunlight bullets.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Facebook.Unity;
using System.Linq;


namespace GamePlay
{
	/// <summary>
	/// Shared bullet setup for the chef; sunlight bullets are tracked so the second skill can wait
	/// on them.
	/// </summary>
	public class ChefSkill : StageCounter
	{
		protected List<Unit> _sunlights;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_sunlights = new List<Unit>();
		}

		public override void stop()
		{
			// Clearing drops only the references; the bullets themselves are not removed here.
			_sunlights.Clear();
			base.stop();
		}

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// Any other key creates no bullet.
			if (key == "parabola")
			{
				createParabolaBullet(bulletObj);
			}
			else if (key == "sunlight")
			{
				createSunlightBullet(bulletObj);
			}
		}

		private void createParabolaBullet(Dictionary<string, object> bulletObj)
		{
			Boss _boss = (Boss)unit;
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			// The bone point serves as both the bullet's spawn point and the start of the arc.
			Vector3 bonePoint = getBonePointByOtherConfig();
			parameters["point"] = bonePoint;
			updateBulletProperty(parameters, "parabola");

			Vector3 mePos = bonePoint;
			// The enemy's position is read once here, when the parameters are built.
			Vector3 enemyPos = _boss.getCurrentEnemy().damageCenter;
			parameters["radian"] = FC.PI_2;
            parameters["startVec"] = mePos;
            parameters["enemyVec"] = enemyPos;
            // The arc peak sits halfway between boss and target, 4 units above the higher of the
            // two. Example: boss (0,2), enemy (6,1) gives vertex (3,6).
            Vector3 inertiaPos = new Vector3((mePos.x + enemyPos.x) * 0.5f, Mathf.Max(mePos.y, enemyPos.y) + 4f);
            parameters["vertex"] = inertiaPos;
			// The landing point mirrors the start across the vertex on x, at the start height.
			// Example: start x 0, vertex x 3 gives target (6,2).
			parameters["targetVec"] = new Vector3(mePos.x - (mePos.x - inertiaPos.x) * 2f, mePos.y);
            unitMgr.createUnit(UnitGroup.Bullet, "ChefParabolaBullet", parameters);
		}

        private void createSunlightBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
            Vector3 bonePoint = getBonePointByOtherConfig();
            parameters["point"] = bonePoint;
			// Sunlights go on the back animate node, the same node that holds the darkening
			// overlay of the second chef skill.
			parameters["parent"] = ShowTag.BattleBackAnimateNode;
            updateBulletProperty(parameters, "sunlight");
            Unit sunlightBullet = unitMgr.createUnit(UnitGroup.Bullet, "ChefSunlightBullet", parameters);
			// Only sunlights are tracked, because the Wait stage of the second chef skill checks
			// each one for deleteLater.
			_sunlights.Add(sunlightBullet);
        }

		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["animate"] = new Dictionary<string, object>
			{
				{"name", ((Boss)unit).isRage ? "ui://BattleOther/BossChefRage4" : "ui://BattleOther/BossChef4"}
			};
			parameters["className"] = "ChefShotBullet";
		}

		public override void updateAimBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["animate"] = new Dictionary<string, object>
			{
				{"name", ((Boss)unit).isRage ? "ui://BattleOther/BossChefRage3" : "ui://BattleOther/BossChef3"}
			};
			parameters["className"] = "ChefAimBullet";
		}

		public override void updateHomingBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			// Picks animation 1 or 2, assuming toCCRandomIndex(2) returns 0 or 1.
			int randomIndex = IntConvert.toCCRandomIndex(2) + 1;
			string baseUrl = ((Boss)unit).isRage ? "ui://BattleOther/BossChefRage{0}" : "ui://BattleOther/BossChef{0}";
            string url = string.Format(baseUrl, randomIndex);
            parameters["animate"] = new Dictionary<string, object>
            {
                {"name", url}
            };
            parameters["className"] = "ChefHomingBullet";
		}
	}
}
