/*
 * Holds one attack display entry read from a parameters dictionary: whether to display, a delay,
 * and the list of animation names under the animationName key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    class TangoAtkDisplayObject
    {
        public TangoAtkDisplayObject(Dictionary<string, object> parameters)
        {
            display = DictionaryConvert.boolValue(parameters, "display");
            delay = DictionaryConvert.floatValue(parameters, "delay");
            animationNames = DictionaryConvert.listValue(parameters, "animationName");
        }
        
        public bool display;
        public float delay;
        public List<object> animationNames;
    }
}
