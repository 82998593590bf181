/*
 * Reads a score rate for a given time, round and wave, storing "round" as level and "wave" as
 * batch, with 0 passed as each fallback.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class StageScoreRateObject
    {
        public int time;
        public int level;
        public int batch;
        public float rate;

        public StageScoreRateObject (Dictionary<string, object> parameters)
        {
            time = parameters.intValue ("time", 0);
            level = parameters.intValue ("round", 0);
            batch = parameters.intValue ("wave", 0);
            rate = parameters.floatValue ("rate", 0);
        }
    }
}
