/*
 * Reads a counter setting's "func" string and "dull" flag from a parameter dictionary into public
 * fields.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class BossCounterConfigObject
    {
        public string func;
        public bool dull;

        public BossCounterConfigObject (Dictionary<string, object> parameters)
        {
            func = parameters.stringValue ("func");
            dull = parameters.boolValue ("dull");
        }
    }
}
