/*
 * Shows one ship part's icon and level, and highlights the part when the ability icon matching its
 * first battle-config key is clicked. Clicks arrive as PartIconOnClick notifications carrying that
 * key. A match highlights the part for three seconds, and any other key clears the highlight.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_SpaceShip
{
    public class SpaceShipPartIconNode : UI_SpaceShipPartIconNode
    {
        private SpaceShipPartData _partData;
        public SpaceShipPartData PartData {
            get { return _partData; }
            set
            { 
                _partData = value;
                Reload();
            }
        }

        public void Reload()
        {
            // The URL is built from the part id inside the Resource_SpaceShip package.
            string url = String.Format("ui://Resource_SpaceShip/SpaceShipPart{0}", _partData.PartId);
            m_icon.url = UIPackage.NormalizeURL(url);
            m_levelLabel.text = String.Format(Common.LocalizedStringForKey("Lv.{0}"), _partData.Level);

        }

        public override void Dispose()
        {
            // The pending hide timer is removed so that it cannot run on a disposed node.
            FairyGUI.Timers.inst.Remove(HideSelected);
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            NotificationCenter.Default.Register("PartIconOnClick", this, (msg) =>
            {
                PartIconOnClick(msg);
            });
        }

        private void PartIconOnClick(NotificationMessage msg)
        {
            String key = ObjectConvert.toString(msg.UserInfo);
            Dictionary<string, object> battleConfig = _partData.GetCurrentBattleConfig();
            // Only the first key of the part's current battle config is compared with the posted
            // key, for example "fuel".
            String firstKey = ListConvert.stringValue(DictionaryConvert.getKeysList(battleConfig), 0);
            if (key.Equals(firstKey))
            {
                // Removing the timer first restarts the three-second window when the icon is
                // clicked again.
                FairyGUI.Timers.inst.Remove(HideSelected);
                ShowSelected();
                FairyGUI.Timers.inst.Add(3, 1, HideSelected);
            }
            else
            {
                HideSelected();
            }
        }

        private void ShowSelected()
        {
            m_status.selectedPage = "selected";
        }


        private void HideSelected(object param = null)
        {
            m_status.selectedPage = "unselected";
        }

    }
}
