using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WeathermanSkill : StageCounter
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public WeathermanSkill()
		{
		}

		/// <summary>
		/// 创建子弹
		/// </summary>
		/// <param name="bulletObj">子弹配置</param>
		/// <param name="key">类型值</param>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			// 云朵
			if (key == "cloud")
			{
				// Keys other than cloud create nothing.
				createCloudBullet(bulletObj);
			}
		}

		/// <summary>
		/// 创建云朵子弹
		/// </summary>
		/// <param name="bulletObj">子弹配置</param>
		public void createCloudBullet(Dictionary<string, object> bulletObj)
		{
			// The per-bullet edits go to a copy, leaving the shared config unchanged.
			Dictionary<string, object> tDic = DictionaryConvert.copy(bulletObj);
			// 更新属性(包括到子弹类型有关的属性 公共属性)
			updateBulletProperty(tDic, "cloud");

			// 创建云朵子弹
			unitMgr.createUnit(UnitGroup.Bullet,
				"WeathermanCloudBullet",
				tDic);
		}

		/// <summary>
		/// 更新追踪子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateHomingBulletProperty(Dictionary<string, object> parameters)
		{
			// Only the class is set; the look is not fixed here.
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "WeathermanHomingBullet";
		}

		/// <summary>
		/// 更新射击子弹类型
		/// </summary>
		/// <param name="parameters"></param>
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			// Only the class and fixed angles are set.
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["className"] = "WeathermanShotBullet";
		}
	}
}
