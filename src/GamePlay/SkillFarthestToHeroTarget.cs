/*
 * Returns active bosses ordered by the virtual sortEnemys. Here the order is by vertical distance
 * from a reference point, largest first, and subclasses change only the sort.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillFarthestToHeroTarget : SkillTarget
    {
        public SkillFarthestToHeroTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            int count = enemys.Count;
            // A single boss is returned without checking whether it is active. With several, only
            // active ones are kept, and the result is null when none remain or no boss exists.
            if (1 == count) return enemys;
            else if (count > 1)
            {
                List<Unit> targets = new List<Unit>();
                foreach (Boss unitItem in enemys)
                {
                    if (!unitItem.activeTarget()) continue;
                    targets.Add(unitItem);
                }
                sortEnemys(targets, unit);
                if (targets.Count > 0) return targets;
            }
            return null;
        }

        protected virtual void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            // The reference point is the caster's damage center, or the owning hero's for a
            // Monster caster.
            Vector3 points = Vector3.zero;
            if (sUnit.group == UnitGroup.Hero)
            {
                points = sUnit.damageCenter;
            }
            else if (sUnit.group == UnitGroup.Monster)
            {
                Monster sU = sUnit as Monster;
                points = sU.hero.damageCenter;
            }
            else
            {
                points = sUnit.damageCenter;
            }
            enemys.Sort( (u1, u2)=>
            {
                float d1 = Mathf.Abs(u1.damageCenter.y - points.y);
                float d2 = Mathf.Abs(u2.damageCenter.y - points.y);
                // Comparing d2 to d1 sorts in descending order: bosses 1, 5 and 3 away in height
                // come out as 5, 3, 1.
                return d2.CompareTo(d1);
            });
        }
    }
}
