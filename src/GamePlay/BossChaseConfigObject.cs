/*
 * Reads a chase setting's func, class and isCommonSkill from a parameter dictionary. chaseKey is
 * read from "chaseKey", with "normal" passed as the fallback argument.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class BossChaseConfigObject
    {
        public string func;
        public string chaseKey;
        public string className;
        public bool isCommonSkill;

        public BossChaseConfigObject (Dictionary<string, object> parameters)
        {
            func = parameters.stringValue ("func");
            chaseKey = parameters.stringValue ("chaseKey", "normal");
            className = parameters.stringValue ("class");
            isCommonSkill = parameters.boolValue ("isCommonSkill");
        }
    }
}
