/*
 * Base for the follow-attack and prop monster skills: initialize reads skillId and skillData from
 * the config and tags the skill by whether the skill name is FollowAttack. startWithUnit sets the
 * matching monster status. stop returns the monster to FollowAttack or Idle. Subclasses build
 * their attack state machines on top of this.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//怪物跟随攻击技能
	public class MonsterFollower : MonsterGroupSkill
	{
		protected Vector3 _beginVec;
		/// <summary>追逐阶段移动速度</summary>
		protected float _moveSpeed;
		/// <summary>回归阶段移动速度</summary>
		protected float _backSpeed;
		public MonsterFollower() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this.skillId = _config.intValue("skillId");
			// skillData must be present in the config as a MutableSkillData, because the name
			// checks below and in startWithUnit dereference it.
			this.skillData = _config["skillData"] as MutableSkillData;

			if (this.skillData.skillName == UnitSkill.FollowAttack) {
				this.tag = CommonDefine.MonsterFollowAttack;
			} else {
				//道具怪物
				this.tag = CommonDefine.MonsterPropSkill;
			}
			this._normalOver = false;
			_moveSpeed = 25f;
			_backSpeed = 12f;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = this.unit as Monster;
			
			if (this.skillData.skillName == UnitSkill.FollowAttack) {
				monster.status = MonsterStatus.FollowAttack;
			} else {
				//道具怪物
				monster.status = MonsterStatus.FollowProp;
			}

		}
		public override void stop()
		{
			Monster monster = this.unit as Monster;
			// If the monster also holds a combiner FollowAttack skill it goes back to
			// follow-attacking; otherwise it goes idle.
			MonsterSkillData skillDataByName = monster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
			if (skillDataByName != null && skillDataByName.combinerSkill)
			{
				monster.status = MonsterStatus.FollowAttack;
			}
			else
			{
				monster.status = MonsterStatus.Idle;
			}

			base.stop();
		}
	}
}
