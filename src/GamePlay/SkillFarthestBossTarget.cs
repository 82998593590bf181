/*
 * Reuses the nearest-boss selection with the sort reversed, so the count and range limits keep the
 * active bosses farthest from the caster's damage center first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillFarthestBossTarget : SkillNearestBossTarget
    {
        public SkillFarthestBossTarget()
        {
        }

        protected override void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            Vector3 points = sUnit.damageCenter;
            enemys.Sort( (u1, u2)=>
            {
                float d1 = Vector3.Distance(u1.damageCenter, points);
                float d2 = Vector3.Distance(u2.damageCenter, points);
                return d1.CompareTo(d2) * -1;
            });
        }
    }
}
