/*
 * Reads a health rate and a skill name through the dictionary indexer, so a missing "healthRate"
 * or "skill" key throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class BossCounterUniqueObject
    {
        public float healthRate;
        public string skill;

        public BossCounterUniqueObject (Dictionary<string, object> parameters)
        {
            healthRate = parameters ["healthRate"].toFloat (0);
            skill = parameters ["skill"].toString ();
        }
    }
}
