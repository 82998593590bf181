/*
 * Extends BossWaveData with play count bounds. getWaves sets minPlayCount from "totalPlayCount" (0
 * passed as fallback) before delegating to the base. maxPlayCount starts at int.MaxValue.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class BossSprintWaveData : BossWaveData
    {
        public int maxPlayCount;
        public int minPlayCount;

        public BossSprintWaveData () : base ()
        {
            minPlayCount = 0;
            maxPlayCount = int.MaxValue;
        }

        public override string[] getWaves (Dictionary<string, object> enemyObj)
        {
            minPlayCount = enemyObj.intValue ("totalPlayCount", 0);
            return base.getWaves (enemyObj);
        }
    }
}
