/*
 * Copies the "key" and "func" strings from a parameter dictionary into the public fields of a
 * skill setting.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class BossSkillConfigObject
    {
        public string key;
        public string func;
		
        public BossSkillConfigObject (Dictionary<string, object> parameters)
        {
            key = parameters.stringValue ("key");
            func = parameters.stringValue ("func");
        }
    }
}
