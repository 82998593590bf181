/*
 * Starts the unit on a Bezier path read from config and attaches a SuicideControl skill, then each
 * frame runs the base update followed by checkCounter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class BezierChase : StageChase
    {
        public override void update(float dt)
        {
            base.update(dt);
            checkCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Dictionary<string, object> copy = new Dictionary<string, object>();
            copy["curve"] = unit.getBezierCurveLocations(_config.listValue("curve"), true);
            copy["needRotate"] = _config.boolValue("needRotate", true);
            // Entries from _otherConfig are merged in last, so any of its keys replace the curve
            // or needRotate values set above.
            if(_otherConfig != null)
            {
                copy.addEntriesFromDictionary(_otherConfig);
            }
            unit.triggerFixNextFuncLocus(copy, LocusType.Bezier, false);
            TriggerSkillParamsObject o = new TriggerSkillParamsObject();
            o.className = "SuicideControl";
            o.tag = CommonDefine.SuicideControl;
            unit.triggerFixNextFuncSkill(o);
        }
    }
}
