/*
 * Moves the unit in a straight line at the configured angle, or along a sine wave around it when a
 * "sin" block is configured, with suicide control and per-frame counter checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class SinChase : StageChase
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
            copy["speed"] = _speed;
            float radian = _config.floatValue("angle", 0.0f).toRadian();
            copy["targetRadian"] = radian;
            String locus = LocusType.Line;
            Dictionary<string, object> sin = _config.dictionaryValue("sin");
            if(sin != null)
            {
                locus = LocusType.Sin;
                float time = sin.floatValue("time");
                float sangle = sin.floatValue("angle").toRadian();
                // The amplitude is a quarter of the period times the horizontal speed, times the
                // tangent of the wave angle; e.g. time 2, speed 4, angle 0 and wave angle 45 give
                // 2 × 0.25 × 4 × 1 × 1 = 2.
                float a = time * 0.25f * _speed * Mathf.Abs(Mathf.Cos(radian)) * Mathf.Tan(sangle);
                copy["a"] = a.toMP();
                copy["k"] = unit.bodyCenter.y + a * sin.floatValue("k").toMP();
                copy["t"] = sin.floatValue("t").toRadian();
                copy["w"] = FC.PIX2 / time;
            }
            copy["continuousUpdate"] = true;
            unit.triggerFixNextFuncLocus(copy, locus, false);
            unit.triggerSuicideControl(null);
        }
    }
}
