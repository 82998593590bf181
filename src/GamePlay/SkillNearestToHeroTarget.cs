/*
 * Orders active bosses by vertical distance from the hero's damage center, smallest first, with no
 * tie-break.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillNearestToHeroTarget : SkillFarthestToHeroTarget
    {
        public SkillNearestToHeroTarget()
        {
        }

        protected override void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            
            // Casters other than Hero or Monster are measured from the world origin.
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
            enemys.Sort( (u1, u2)=>
            {
                float d1 = Mathf.Abs(u1.damageCenter.y - points.y);
                float d2 = Mathf.Abs(u2.damageCenter.y - points.y);
                return d1.CompareTo(d2);
            });
        }
    }
}
