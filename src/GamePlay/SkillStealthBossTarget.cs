/*
 * Lists assailable bosses, with stealthed bosses (stealthCount above 0) grouped apart from the
 * rest. Within each group, bosses are ordered nearest first by damage center.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillStealthBossTarget : SkillTarget
    {
        public SkillStealthBossTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            //过滤不可攻击的敌人
            int count = enemys.Count;
            // A single boss is returned without the getAssailable check. With no bosses, or none
            // assailable, the result is null.
            if (1 == count) return enemys;
            else if (count > 1)
            {
                List<Unit> targets = new List<Unit>();
                foreach (Boss unitItem in enemys)
                {
                    if (!unitItem.getAssailable()) continue;
                    targets.Add(unitItem);
                }
                sortEnemys(targets, unit);
                if (targets.Count > 0) return targets;
            }
            return null;
        }

        private void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            Vector3 points = sUnit.damageCenter;
            enemys.Sort( (u1, u2)=>
            {
                Boss boss1 = u1 as Boss;
                Boss boss2 = u2 as Boss;
                // Distance decides only when both bosses share a stealth state; otherwise the
                // fixed ComparisonResult values order them by state alone.
                if (boss1.stealthCount > 0 && boss2.stealthCount <= 0)
                    return ComparisonResult.Ascending;
                if (boss1.stealthCount <= 0 && boss2.stealthCount > 0)
                    return ComparisonResult.Descending;

                float d1 = Vector3.Distance(u1.damageCenter, points);
                float d2 = Vector3.Distance(u2.damageCenter, points);
                return d1.CompareTo(d2);
            });
        }
    }
}
