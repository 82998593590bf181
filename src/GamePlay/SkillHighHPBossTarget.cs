/*
 * Uses the low-HP boss selection with the sort reversed, so the eligible boss with the most
 * current lives comes first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class SkillHighHPBossTarget : SkillLowHPBossTarget
    {
        public SkillHighHPBossTarget()
        {
        }

        protected override void sortEnemys(List<Unit> enemys)
        {
            enemys.Sort((u1, u2) =>
            {
                return u1.currentLives.CompareTo(u2.currentLives) * -1;
            });
        }
    }
}
