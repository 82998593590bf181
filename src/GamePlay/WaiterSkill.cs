/*
 * Creates a Waiter boss's extra bullets. The "bill" key spawns one bullet per configured angle,
 * all from one shared bone point, each with a randomly chosen ammo track. The "pen" key goes to
 * createShotBullet. Shot bullets get a fixed spine key and a looping track.
 */
using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WaiterSkill : StageCounter
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public WaiterSkill()
		{
		}

		/// <summary>
		/// 创建子弹
		/// </summary>
		/// <param name="bulletObj">子弹配置</param>
		/// <param name="key">类型值</param>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// 不同材质
			if (key == "bill")
			{
				createBillBullet(bulletObj);
			}
			else if (key == "pen")
			{
				createShotBullet(bulletObj);
			}
		}

		/// <summary>
		/// 更新射击子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["spineKey"] = "eft_ammo_78";
			parameters["track"] = "ammo2";
			parameters["loop"] = true;
		}

		private void createBillBullet(Dictionary<string, object> bulletObj)
		{
			var tBoss = (Boss)unit;

			// 角度数据
			var tAngle = DictionaryConvert.listValue(bulletObj, "angle");

			// 获得子弹的生成点
			var tPoint = getBonePointByOtherConfig();

			// One bullet is made per entry in angle; an empty list creates none.
			for (int i = 0; i < tAngle.Count; i++)
			{
				// Each bullet gets its own copy, so per-bullet values such as track and
				// targetRadian do not carry over between iterations.
				var tDic = DictionaryConvert.copy(bulletObj);
				tDic["point"] = tPoint;

				// 更新属性(包括到子弹类型有关的属性 公共属性)
				updateBulletProperty(tDic, "bill");

				// 获得一个角度
				float tOneAngle = ObjectConvert.toFloat(tAngle[i % tAngle.Count]);
				// 第一个子弹的方向
				var tTargetRadian = tBoss.getRadianByStraightUp(tOneAngle);
				tDic["targetRadian"] = tTargetRadian;

				// 子弹类型 
				tDic["className"] = "WaiterBillBullet";

				// 材质类型
				tDic["nodeFixAngle"] = 0;
				tDic["bodyFixRadian"] = 0;
				tDic["spineKey"] = "eft_ammo_78";
				string[] tAmmoNameList = { "ammo1", "ammo3", "ammo4" };
				// The result indexes tAmmoNameList, so it must stay below its length. Bullets in
				// one volley can use different tracks.
				int tIndex = IntConvert.toWDRandomIndex(tAmmoNameList.Length);
				tDic["track"] = tAmmoNameList[tIndex];
				tDic["loop"] = true;

				// 创建子弹
				unitMgr.createUnit(UnitGroup.Bullet,
					ObjectConvert.toString(tDic["className"]),
					tDic);
			}
		}
	}
}
