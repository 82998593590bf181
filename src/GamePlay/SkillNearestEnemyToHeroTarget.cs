/*
 * Gathers the non-resource bosses, plus boss-fired bullets that cannot resist enemy bullets and
 * have no mask. These are sorted by distance from the caster's damage center, and the assailable
 * ones are returned nearest first, or null if there are none.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillNearestEnemyToHeroTarget : SkillTarget
    {
        public SkillNearestEnemyToHeroTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();

            //获得所有boss
            List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            //去掉一些人末资源类boss
            List<Unit> enemys2 = new List<Unit>();
            // ToArray iterates over a snapshot of the boss list.
            foreach(var enemy in enemys.ToArray())
            {
                var data = (enemy as Boss).data;
                if (data.isResource)
                {
                    continue;
                }
                enemys2.Add(enemy);
            }

            //获得所有子弹，补充进子弹中
            List<Unit> bullets = unit.baseNode.unitMgr.getUnits(UnitGroup.Bullet);
            foreach (Bullet bullet in bullets)
            {
                // Bullets are matched by their own sourceGroup, unlike the full-area selector,
                // which checks the unit that fired them.
                if (bullet.sourceGroup == UnitGroup.Boss && !bullet.canResistEnemyBullet && bullet.maskType== BulletMaskType.None)
                {
                    enemys2.Add(bullet);
                }
            }

            //过滤不可攻击的敌人
            sortEnemys(enemys2, unit);
            var targets = new List<Unit>();
            foreach (Unit unitItem in enemys2)
            {
                // Sorting happens before the assailable filter, so the result keeps distance
                // order.
                if (!unitItem.assailable)
                    continue;

                targets.Add(unitItem);
            }
            
            if (targets.Count > 0)
            {
                return targets;
            }

            return null;
        }

        private void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            Vector3 points = sUnit.damageCenter;
            enemys.Sort( (u1, u2)=>
            {
                float d1 = Vector3.Distance(u1.damageCenter, points);
                float d2 = Vector3.Distance(u2.damageCenter, points);
                return d1.CompareTo(d2);
            });
        }
    }
}
