/*
 * Builds an enemy list sorted by distance from the caster's damage center, nearest first. A
 * boss-side caster gets all monsters plus each hero, or the monster that hero is combined with,
 * minus units waiting for deletion. Any other caster gets the boss list without inactive, weapon,
 * resource or distant bosses.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

namespace GamePlay
{
    public class SkillEnemyTarget : SkillTarget
    {
        public SkillEnemyTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            if (unit.sourceGroup == UnitGroup.Boss)
            {
                List<Unit> enemyUnits = new List<Unit>();

                //可变化印记
                enemyUnits.AddRange(unit.baseNode.unitMgr.getUnits(UnitGroup.Monster));
                
                //Hero在牛魔和九尾狐变身期间会在boss列表中无法选取人类就会死掉
                var allHeros = unit.baseNode.unitMgr.getUnits(UnitGroup.Hero);
                foreach (Hero hero in allHeros)
                {
                    // A hero with a combineMonster is represented by that monster, so the hero
                    // itself is left out.
                    enemyUnits.Add(hero.combineMonster != null ? hero.combineMonster : hero);
                }

                //排除已消失的敌人
                enemyUnits.RemoveAll(x => x.waitingDelete);

                //按距离排序
                Vector3 casterPos = unit.damageCenter;

                enemyUnits.Sort((u1, u2) =>
                {
                    float d1 = Vector3.Distance(u1.damageCenter, casterPos);
                    float d2 = Vector3.Distance(u2.damageCenter, casterPos);
                    return d1.CompareTo(d2);
                });

                // When no enemy is left, the first Resource unit is added so the list is not empty.
                if (enemyUnits.Count == 0)//  召唤守护剑中第二段伤害无任何鸡boss碰撞ondredarea系统默认伤害系统没有碰撞目标，要等下次碰撞时，这个目标才生效
                {
                    enemyUnits.Add(unit.unitMgr.getFirstUnit(UnitGroup.Resource));
                }
                return enemyUnits;
            }

            List<Unit> targets = ListConvert.copy(unit.baseNode.unitMgr.getUnits(UnitGroup.Boss));
            //过滤不可攻击的敌人
            targets.RemoveAll(x => ( ( !x.activeTarget() || (x as Boss).data.isWeapon || (x as Boss).data.isResource || (x as Boss).data.isDistant)));
            
            //按距离排序
            Vector3 pos = unit.damageCenter;
            
            targets.Sort( (u1, u2)=>
            {
                float d1 = Vector3.Distance(u1.damageCenter, pos);
                float d2 = Vector3.Distance(u2.damageCenter, pos);
                return d1.CompareTo(d2);
            });

            return targets;
        }
    }
}
