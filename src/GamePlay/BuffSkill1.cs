/*
 * Spawns a series of looping missile bullets during the Stay phase, one each time a DelayObject
 * fires. That DelayObject only advances while in Stay, and the skill moves to Over once the
 * planned number has been fired.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill1 : BuffSkill
	{
		private DelayObject _stayTimeObj;
		private int _currentCount;
		private int _count;
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			
			_stayTimeObj = new DelayObject();
			_stayTimeObj.delay = DictionaryConvert.floatValue(_config, "cooldown");
			// The bullet count is stayTime divided by cooldown, rounded up: stayTime 5 and
			// cooldown 2 give 3 bullets.
			_count = Mathf.CeilToInt(DictionaryConvert.floatValue(_config, "stayTime") / _stayTimeObj.delay);
			Vector3 vec1 = ObjectConvert.toVector3(_config["point"]);
			// Keeps only the y of the configured point; x becomes 0.
			_config["point"] = new Vector3(0, vec1.y);
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			_stayTimeObj.onUpdateCall += createBullet;
		}
		
		public override void stop()
		{
			_stayTimeObj.onUpdateCall -= createBullet;
			
			base.stop();
		}
		
		protected override void updateSkillStay(float dt)
		{
			base.updateSkillStay(dt);
			
			_stayTimeObj.update(dt);
		}
		
		private void createBullet()
		{
			Dictionary<string, object> config = _config;
			config["sourceUnit"] = unit;
			config["skillId"] = skillId;
			config["spineKey"] = "eft_buffcard_2";
			config["track"] = "buffcard1";
			config["loop"] = true;
			unitMgr.createUnit(UnitGroup.Bullet, "HeroBuffMissileSkeletonBullet", config);
			_currentCount++;
			if (_currentCount >= _count)
			{
				skillStatus = BuffSkillStatus.Over;
			}
			else
			{
				skillStatus = BuffSkillStatus.Stay;
			}
		}
	}
}
