/*
 * Keeps the farthest-to-hero selection but sorts by maxLives, largest first, and ignores the
 * caster's position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillMaxHealthBossTarget : SkillFarthestToHeroTarget
    {
        public SkillMaxHealthBossTarget()
        {
        }

        protected override void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            enemys.Sort((u1, u2) => {
                return u2.maxLives.CompareTo(u1.maxLives);
            });
        }

        
    }
}
