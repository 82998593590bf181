/*
 * Selects attackable bosses that are not weapon, resource or distant, sorted through the virtual
 * sortEnemys. Here the boss with the fewest current lives comes first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillLowHPBossTarget : SkillTarget
    {
        public SkillLowHPBossTarget()
        {
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            // FindAll builds a new list, so sorting it leaves the manager's boss list in its
            // original order.
            List<Unit> targets = enemys.FindAll(x => (x.assailable && !(x as Boss).data.isWeapon && !(x as Boss).data.isResource && !(x as Boss).data.isDistant));

            sortEnemys(targets);
            
            // An empty selection is returned as null, not as an empty list.
            if (targets.Count > 0)
                return targets;
            return null;
        }

        protected virtual void sortEnemys(List<Unit> enemys)
        {
            enemys.Sort((u1, u2) =>
            {
                return u1.currentLives.CompareTo(u2.currentLives);
            });
        }
    }
}
