/*
 * Spawns a series of bullets along the top edge of the battle space while the buff skill stays
 * active, then ends the skill once enough have been spawned to cover the configured stay time.
 * initialize builds a DelayObject whose delay is the configured cooldown, startWithUnit hooks
 * createBullet to it, updateSkillStay advances it with the frame delta, and stop unhooks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 陨石雨
	/// </summary>
	public class BuffSkill7 : BuffSkill 
	{
		private DelayObject _stayTimeObj;
		private int _currentCount=0;
		private int _count=0;
		
		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_stayTimeObj = new DelayObject ();
			_stayTimeObj.delay = _config.floatValue ("cooldown", 0);
			// Example: stayTime 3 and cooldown 0.5 give 6 bullets; an uneven split rounds up, so
			// 3.2 / 0.5 gives 7.
			_count = Mathf.CeilToInt(_config.floatValue ("stayTime", 0) / _stayTimeObj.delay);
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			_stayTimeObj.onUpdateCall += createBullet;
		}
		
		public override void stop ()
		{
			_stayTimeObj.onUpdateCall -= createBullet;
			base.stop ();
		}
		
		protected override void updateSkillStay (float dt)
		{
			base.updateSkillStay (dt);
			_stayTimeObj.update (dt);
		}
		
		private void createBullet()
		{
			List<object> func = _config.listValue ("x", null);
			// The x list is reused cyclically by spawn index, and each entry is a fraction of the
			// box width.
			float x = func.floatValue(_currentCount % func.Count);
			Rect box = battleData.spaceBox;
			Vector3 point = new Vector3(box.x + box.width * x, box.y + box.height);
			// The skill's own config dictionary is overwritten and passed as the bullet
			// parameters, so every key in it reaches the bullet.
			_config ["point"] = point;
			_config ["sourceUnit"] = unit;
			_config ["skillId"] = skillId;
			_config ["targetRadian"] = _config.floatValue ("angle", 0).toRadian ();
			unitMgr.createUnit (UnitGroup.Bullet, "HeroBuffSkill7Bullet", _config);
			_currentCount++;
			if (_currentCount >= _count) {
				skillStatus = BuffSkillStatus.Over;
			}else
				skillStatus = BuffSkillStatus.Stay;
		}
	}
}
