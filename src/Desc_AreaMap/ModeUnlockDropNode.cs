/*
 * Shows one drop for a mode unlock: the item's icon and its count going from the origin value to
 * the configured value. Setting Config redraws the node from both dictionaries, so Origin has to
 * be assigned first. After each redraw the node is resized to end at the title's right edge.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_AreaMap
{
    public class ModeUnlockDropNode : UI_ModeUnlockDropNode
    {
        private Dictionary<string, object> _origin = null;
        private Dictionary<string, object> _config = null;


        public ModeUnlockDropNode()
        {
        }

        public Dictionary<string, object> Origin
        {
            set
            {
                _origin = value;
            }
            get
            {
                return _origin;
            }
        }

        public Dictionary<string, object> Config
        {
            set
            {
                _config = value;
                // Redraw happens on every Config assignment and reads _origin, so a later Origin
                // change is not shown until Config is set again.
                Reload();
            }

            get
            {
                return _config;
            }
        }

        private void Reload()
        {
            string key = DictionaryConvert.stringValue(_config, "key");
            int count = DictionaryConvert.intValue(_config, "count");
            Dictionary<string, object> objectData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            m_icon.url = DictionaryConvert.stringValue(objectData, "url");
            int originCount = DictionaryConvert.intValue(_origin, "count");
            // The UBB colour tag tints only the arrow and new count. Example: origin count 5 and
            // config count 8 give "5[color=#beff00] > 8[/color]".
            m_title.text = string.Format(@"{0}[color=#beff00] > {1}[/color]", originCount, count);
			// Width becomes the title's right edge and height is kept, so longer counts widen the
			// node.
			SetSize(m_title.x + m_title.size.x, size.y);
        }
    }
}
