/*
 * On start, makes every marmot bullet stored on the unit under MonsterSkill284's key set off its
 * bomb.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//	旱獭技能
	public class MonsterSkill104 : MonsterFollower
	{
		public MonsterSkill104() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			List<Bullet> monsterMarmotBullets = this.unit.getOtherInfo(MonsterSkill284.MonsterSkill284MarmotBullet).toList<Bullet>();
			// Each element of the stored list is cast to MonsterMarmotBullet as the loop runs.
			foreach (MonsterMarmotBullet item in monsterMarmotBullets)
			{
				item.triggerBomb();
			}
		}
    }
}
