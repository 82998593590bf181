/*
 * Orders active bosses by vertical distance from the hero's damage center, nearest first, and
 * breaks ties by full distance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillNearestHeightToHeroTarget : SkillFarthestToHeroTarget
    {
        public SkillNearestHeightToHeroTarget()
        {
        }

        protected override void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            // A caster that is neither Hero nor Monster is measured from the world origin, because
            // points stays Vector3.zero.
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
                int result = d1.CompareTo(d2);

                // For example, two bosses both 2 off in height but 3 and 5 away in full distance
                // come out in the order 3, then 5.
                if (result == ComparisonResult.Same)
                {
                    d1 = Vector3.Distance(u1.damageCenter, points);
                    d2 = Vector3.Distance(u2.damageCenter, points);
                    result = d1.CompareTo(d2);
                }
                return result;
            });
        }
    }
}
