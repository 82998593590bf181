/*
 * Shows the cost of one repair: the abbreviated amount, the item icon from the object UI config,
 * and a title tinted by whether the player has enough. Setting CostConfig redraws it, and resource
 * or item reload notifications redraw it again until Dispose unregisters them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using QuavoLin.NotificationCenter;
using FairyGUI;

namespace Desc_SpaceShip
{
    public class SpaceShipFixButton : UI_SpaceShipFixButton
    {
        private Dictionary<string, object> _costConfig;
        public Dictionary<string, object> CostConfig {
            get { return _costConfig; }
            set {
                _costConfig = value;
                Reload();
            }
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (msg) => {
                Reload();
            });
            NotificationCenter.Default.Register("ItemDataReloadNotification", this, (msg) => {
                Reload();
            });
        }

        public void Reload()
        {
            // Notifications can arrive before CostConfig is set, and in that case nothing is
            // drawn.
            if (_costConfig == null) { return; }
            String key = DictionaryConvert.stringValue(_costConfig, "key");
            Dictionary<string, object> uiConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            int count = DictionaryConvert.intValue(_costConfig, "count");

            this.text = Common.simplifyNumber(count);

            this.icon = DictionaryConvert.stringValue(uiConfig, "url");

            // The check takes a list of costs, so the single config is wrapped in a one-element
            // list.
            ServerErrorCode result = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(new List<object>() { _costConfig });
            if (result == ServerErrorCode.NoError)
            {
                
                m_title.color = Color.white;
            }
            else
            {
                // Shortfall tint, which is RGB 255, 67, 30 on the 0–255 scale.
                m_title.color = new Color(1.0f, 67.0f / 255, 30f / 255);
            }
        }


    }
}
