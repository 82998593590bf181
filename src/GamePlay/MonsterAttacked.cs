/*
 * Puts a hit monster into a half-second state in which it ignores bullets, and undoes it on stop.
 */
using UnityEngine;

namespace GamePlay
{
//	怪受击技能
// 	怪物受到攻击的技能
	public class MonsterAttacked : SkillInterval
	{
		public MonsterAttacked() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Set after base.startWithUnit, so this 0.5 s replaces any duration applied there.
			_duration = 0.5f;

			Monster monster = this.unit as Monster;
			monster.updateOption(MonsterOption.optAddIgnoreBullet);
			// This increment pairs with the decrement in stop, so each started hit must be stopped
			// exactly once to keep the count balanced.
			monster.fixtureSensorCount++;
		}
		public override void stop()
		{
			Monster monster = this.unit as Monster;
			monster.updateOption(MonsterOption.optRemoveIgnoreBullet);
			monster.fixtureSensorCount--;
			base.stop();
		}
	}
}
