/*
 * Shows one reward entry from a config dictionary: its lock state, display type, icon, name and
 * count. Assigning RewardConfig redraws the node. The Locked and RewardType setters each push
 * their value to a controller page as soon as they are set.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace Desc_Reward
{
    public class RewardGetNode : UI_RewardGetNode
    {
        private Dictionary<string, object> _rewardConfig;
        public Dictionary<string, object> RewardConfig
        {
            get { return _rewardConfig; }
            set
            {
                _rewardConfig = value;
                Reload();
            }
        }

        private bool _locked = false;
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                // The lock state maps to controller page "YES" or "NO".
                this.m_locked.selectedPage = _locked ? "YES" : "NO";
            }
        }

        private string _rewardType = "normal";
        public string RewardType
        {
            get
            {
                return _rewardType;
            }
            set
            {
                _rewardType = value;
                // The type string itself is used as the page name of the status controller.
                this.m_status.selectedPage = _rewardType;
            }
        }

        public void Reload()
        {
            if (_rewardConfig == null)
            {
                return;
            }
            bool locked = DictionaryConvert.boolValue(_rewardConfig, "locked", false);
            this.Locked = locked;
            string rewardType = DictionaryConvert.stringValue(_rewardConfig, "rewardType");
            // A config with no rewardType falls back to "normal".
            if(rewardType == null)
            {
                rewardType = "normal";
            }
            this.RewardType = rewardType;
            string key = DictionaryConvert.stringValue(_rewardConfig, "key");
            int count = DictionaryConvert.intValue(_rewardConfig, "count");

            Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string url = DictionaryConvert.stringValue(objectUIConfig, "url");
            // Only normal rewards get the localized object title; other types keep whatever the
            // name label already shows.
            if (_rewardType.Equals("normal"))
            {
                this.m_nameLabel.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(objectUIConfig, "title"));
            }
            this.m_icon.url = url;
            // Positive counts get a plus sign: 5 shows "+5", while 0 shows "0" and -3 shows "-3".
            if (count > 0)
            {
                this.m_countLabel.text = "+" + count;
            }
            else
            {
                this.m_countLabel.text = string.Empty + count;
            }
        }
    }
}
