/*
 * Pet skill that plays a windup track and fires one emissary bullet from the eft_2 bone a sixth of
 * a second in. It then switches to the attack track and finishes once the windup track's length
 * has passed. Item use is disabled from start until stop.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
	public class MonsterSkill106 : MonsterFollower
	{
		private float _currentDelay;
		private float _delay;
		private float _attackDelay;
		private MonsterSkill106Status _status;
		public MonsterSkill106()
		{
		}
		
		private MonsterSkill106Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
				{
					return;
				}
				// Changing state here does not reset _currentDelay, so Attack's check against
				// _delay measures the time since Prepare began.
				_status = value;
				Monster monster = (Monster)(object)unit;
				if (_status == MonsterSkill106Status.Prepare)
				{
					_delay = monster.setTrack(MonsterTrack.PetSkill1);
				}
				else if (_status == MonsterSkill106Status.Attack)
				{
					createBullet();
				}
				else if (_status == MonsterSkill106Status.Over)
				{
					_normalOver = true;
				}
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_attackDelay = 0.16666667f;
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = MonsterSkill106Status.Prepare;
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}
		
		public override void stop()
		{
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			// Setting Over after the item box is re-enabled only marks completion; it does nothing
			// if the skill has already ended.
			status = MonsterSkill106Status.Over;
			base.stop();
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill106Status.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _attackDelay)
				{
					status = MonsterSkill106Status.Attack;
				}
			}
			else if (_status == MonsterSkill106Status.Attack)
			{
				_currentDelay += dt;
				// Worked example: with a windup track 1.0 s long, the bullet appears at about
				// 0.167 s and the skill ends at 1.0 s overall, not at 1.167 s.
				if (_currentDelay >= _delay)
				{
					Monster monster = (Monster)(object)unit;
					monster.setTrack(MonsterTrack.PetAttack, false, false);
					status = MonsterSkill106Status.Over;
				}
			}
		}
		
		private void createBullet()
		{
			Monster monster = (Monster)(object)unit;
			UnityEngine.Vector3 bonePosition = monster.sa.getBonePosition(monster.baseNode, "eft_2");
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(_config);
			bulletConfig["point"] = bonePosition;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			bulletConfig["spineKey"] = "eft_ammo_129";
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterEmissaryBullet", bulletConfig, -1);
		}
	}
}
