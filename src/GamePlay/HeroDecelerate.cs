/*
 * While active, slows the hero and keeps a HeroDecelerateBullet unit spawned at the hero's
 * position. The skill ends when that unit is waiting for deletion, when the configured duration
 * has elapsed, or when an attack leaves the hero with zero lives. startWithUnit hides the electric
 * stay display, narrows the skill box, and sets the hero's status, track and decelerate factor.
 * stop deletes the bullet and reverses each of these.
 */
using System.Collections.Generic;

using Spine.Unity;

using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 狂奔英雄减速区域使用的组件
	/// </summary>
	public class HeroDecelerate : HeroGroupSkill
	{
		private static string HeroDecelerateAnimate = "Decelerate";
		
		private Unit _decelerateUnit;
		
		private float _delay;
		
		#region implemented abstract members of HeroGroupSkill
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,new Dictionary<string, object>(){{"show",false}});
			skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.DisableItem | SkillBoxOption.Open | SkillBoxOption.None));
			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.HDecelerate;
			hero.track = HeroDecelerateAnimate;
			// Both axes scale by 0.4; addDecelerateCount is balanced by removeDecelerateCount in
			// stop.
			hero.decelerateValue = new Vector3(0.4f, 0.4f);
			hero.addDecelerateCount();
			hero.stopInitiativeSkill();
			_delay = _config.floatValue("duration", 0);
			_decelerateUnit = null;
		}
		
		public override void update (float dt)
		{
			base.update (dt);
			// The bullet is created on the first update, because startWithUnit only clears the
			// field.
			if(_decelerateUnit == null)
			{
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters["sourceUnit"] = unit;
				parameters["skillId"] = Skill.UnknownId;
				parameters["point"] = unit.position;
				_decelerateUnit = unitMgr.createUnit(UnitGroup.Bullet, "HeroDecelerateBullet", parameters);
			}
			if(_decelerateUnit.waitingDelete)
			{
				_normalOver = true;
			}
			// _elapsed comes from the base class, and resetElapsed replaces the config and rereads
			// duration.
			if(_elapsed >= _delay)
			{
				_normalOver = true;
			}
		}
		
		public override void stop ()
		{
			_decelerateUnit.deleteLater = true;
			_decelerateUnit = null;
			Hero hero = (Hero)this.unit;
			hero.status = HeroStatus.None;
			hero.removeDecelerateCount();
			hero.setTrack(HeroTrack.FlyFloat, false, false);
			noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification,new Dictionary<string, object>(){{"show",true}});
			skillBox.updateSkillBoxOption(SkillBoxOption.All ^ (SkillBoxOption.None));
			base.stop ();
		}
		
		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			base.resetElapsed (parameters);
			// Later reads of _config, such as duration, use the new parameters.
			_config = parameters;
			_delay = this._config.floatValue("duration", 0);
		}
		
		public override void unitUnderAttack (UnitUnderAttackObject obj)
		{
			if(unit.currentLives.isZero())
			{
				_normalOver = true;
			}
		}
		
		#endregion
	}
}
