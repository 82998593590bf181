/*
 * Inherits the high-score selector without overriding getTargets. It adds a private sort by each
 * boss's gold "count", highest first.
 */
using System.Collections.Generic;
using System;

namespace GamePlay
{
    public class SkillHighGoldTarget : SkillHighScoreTarget
    {
        public SkillHighGoldTarget()
        {
        }

        private void sortEnemys(List<Unit> enemys)
        {
            enemys.Sort((u1, u2) =>
            {
                Boss boss1 = u1 as Boss;
                BossUnitData bud1 = boss1.unitData as BossUnitData;
                // The count is read from goldConfig converted to a dictionary, and is 0 when the
                // key is absent.
                int goldCount1 = bud1.goldConfig.toDictionary(null).intValue("count",0);
                
                Boss boss2 = u2 as Boss;
                BossUnitData bud2 = boss2.unitData as BossUnitData;
                int goldCount2 = bud2.goldConfig.toDictionary(null).intValue("count", 0);
                return goldCount1.CompareTo(goldCount2) * -1;
            });
        }
    }
}
