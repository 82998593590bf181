/*
 * Triggers by chance: each read of triggered rolls a fresh random value and reports whether it is
 * at or below the configured probability.
 */
using System.Collections.Generic;
using GameLib;
using UnityEngine;

namespace GamePlay
{
    public class RandomTrigger : SkillTrigger
    {
        private float _probability; //触发概率

        public RandomTrigger()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            _probability = config.floatValue("probability",0);
        }

        public override bool triggered
        {
            get
            {
                // Each read overwrites _triggered, so two reads in a row can give different
                // answers.
                _triggered = FloatConvert.toWDRandom01(1) <= _probability;
                return _triggered;
            }
        }
    }
}
