/*
 * Hands the unit a CircleLine locus built from a copy of the config with the chase speed set, adds
 * suicide control, and each frame runs the base update then checkCounter.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class CircleLineChase : StageChase
    {
        public override void update(float dt)
        {
            base.update(dt);
            checkCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Dictionary<string, object> copy = _config.copy();
            copy["speed"] = _speed;
            unit.triggerFixNextFuncLocus(copy, LocusType.CircleLine, false);
            unit.triggerSuicideControl(null);
        }
    }
}
