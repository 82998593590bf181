using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WarriorSkill : StageCounter
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public WarriorSkill()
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
			if (key == "lightning")
			{
				// Only lightning is handled; other keys create nothing.
				createLightningBullet(bulletObj);
			}
		}

		/// <summary>
		/// 创建闪电子弹
		/// </summary>
		/// <param name="bulletObj">子弹配置</param>
		public void createLightningBullet(Dictionary<string, object> bulletObj)
		{
			// Works on a copy so the shared config is not changed.
			Dictionary<string, object> tDic = DictionaryConvert.copy(bulletObj);
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tDic, "lightning");

			// 创建闪电子弹
			unitMgr.createUnit(UnitGroup.Bullet,
				"WarriorLightningBullet",
				tDic);
		}

		/// <summary>
		/// 更新追踪子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateHomingBulletProperty(Dictionary<string, object> parameters)
		{
			// Homing and shot bullets are told only their class; their look comes from elsewhere.
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "WarriorHomingBullet";
		}

		/// <summary>
		/// 更新射击子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "WarriorShotBullet";
		}
	}
}
