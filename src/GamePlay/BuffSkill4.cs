/*
 * Fires a single EMP bullet the moment the buff enters Stay and ends the skill in the same step,
 * so no update runs in Stay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill4 : BuffSkill
	{
		protected override void playSkillStayAction()
		{
			base.playSkillStayAction();
			createBullet();
			skillStatus = BuffSkillStatus.Over;
		}
		
		private void createBullet()
		{
			Dictionary<string, object> config = _config;
			config["sourceUnit"] = unit;
			config["skillId"] = skillId;
			unit.unitMgr.createUnit(UnitGroup.Bullet, "HeroBuffEMPBullet", config);
		}
	}
}
