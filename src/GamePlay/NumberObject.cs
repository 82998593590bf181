/*
 * Supplies a config dictionary taken from its listener and can narrow one list-valued entry to a
 * single stage. In Normal mode the listener's config is returned unchanged. In Multistage mode, if
 * numberKey holds a non-empty List<object>, a copy of the config is returned with that key
 * replaced by the stage at numberIndex. A null listener or null config yields null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// 數字物件
    /// </summary>
    public class NumberObject {
        public NumberObjectDelegate listener;
        public NumberType numberType;
        public int      numberIndex;
        public string   numberKey;

        public NumberObject() {
            numberType = NumberType.Normal;
            numberIndex = 0;
            numberKey = "ratioValue";
        }

        public Dictionary<string, object> getNumberConfig() {
            Dictionary<string, object> config = null;
            if (listener != null) {
                config = listener.getNumberConfig();
            }
            if (config == null) {
                return null;
            }
            if (numberType == NumberType.Normal) {
                return config;
            } else if (numberType == NumberType.Multistage) {
                object numberValue = DictionaryConvert.objectValue(config, numberKey, null);
                // A missing or non-list value falls back to the unchanged config, just as Normal
                // mode does.
                if (numberValue == null || numberValue is List<object> == false) {
                    return config;
                }
                var stages = ObjectConvert.toList(numberValue);
                // An empty list is also treated like Normal.
                if (stages.Count == 0) {
                    return config;
                }
                // The config is copied so the listener's own dictionary keeps the full stage list.
                config = DictionaryConvert.copy(config);
                // numberIndex is capped at the last stage. With 3 stages and numberIndex 5, stage
                // 2 is used.
                int index = Mathf.Min(stages.Count - 1, numberIndex);
                config[numberKey] = stages[index];
                return config;
            }
            // Any other number type yields null.
            return null;
        }
    }
}
