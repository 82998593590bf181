/*
 * Adds an SA locus to the stage move chase and stops counter checks once the chase status is past
 * Move. It also holds a check against boss orbit data that decides whether an orbit entry applies
 * and sets the extra stay time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public enum SAChaseStatus
    {
        First,
        Prepare,
        Second,
        Third,
        Last
    }
    public class SAChase : StageMoveChase
    {
        protected override bool checkTriggerCounter(float dt)
        {
            // This relies on the order of the StageMoveChaseStatus values: any status declared
            // after Move disables counters.
            if ((int)status > (int)StageMoveChaseStatus.Move)
            {
                return false;
            }
            return base.checkTriggerCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            unit.triggerFixNextFuncLocus(_config, LocusType.SA, false);
        }
        private bool checkJson(string jsonkey)
        {
            bool passed = false;
            Dictionary<string, object> dataObj = SingletonData<DataUtils>.Instance.getDictionaryData(DataUtils.PlistBossOrbitJson);
            String orbitJson = dataObj.stringValue(jsonkey);
            // With no orbit JSON stored under the key, the check passes without changing
            // _extraStayTime.
            if (orbitJson != null)
            {
                Dictionary<string, object> readObj = JsonParse.DeserializeObject<Dictionary<string, object>>(orbitJson);
                String bone = _config.dictionaryValue("orbit").stringValue("bone");
                var nextArg = unit.config.dictionaryValue("communityControl");
                int currentIndex = 0;
                if(nextArg != null)
                {
                    currentIndex = nextArg.intValue("idx", 0);
                }

                // The orbit entry is chosen by the configured bone; a missing entry or a type
                // other than none or "random" fails.
                Dictionary<string, object> orbit = readObj.dictionaryValue(bone);
                if(orbit != null)
                {
                    string type = orbit.stringValue("type");
                    if (type == null)
                    {
                        passed = true;
                        List<object> delays = orbit.listValue("delay");
                        // The delay index is clamped to the last entry, e.g. idx 5 with delays [1,
                        // 2] uses 2.
                        int delayIndex = Mathf.Min(delays.Count - 1, currentIndex);
                        _extraStayTime = delays[delayIndex].toFloat();
                    } else if (type == "random")
                    {
                        int count = orbit.intValue("count");
                        // A random entry passes only while idx is below its count.
                        if(currentIndex < count)
                        {
                            passed = true;
                            List<object> delays = orbit.listValue("delay");
                            int delayIndex = Mathf.Min(delays.Count - 1, currentIndex);
                            _extraStayTime = delays[delayIndex].toFloat();
                        }
                    }
                }
            }else
            {
                passed = true;
            }

            return passed;
        }
    }
}
