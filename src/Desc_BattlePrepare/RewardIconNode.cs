/*
 * Renders one reward: an icon, a localised title and a "+count" label, built from a reward
 * dictionary and the object UI config for its "key". A "locked" flag shows the mask and lock icon.
 * A "rewardType" of start or kill replaces the title with a coloured participation or kill label.
 * ModelType is read inside ReloadData, so it must be set first.
 */
using System;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace Desc_BattlePrepare
{
    public class RewardIconNode : UI_RewardIconNode
    {
        Dictionary<string, object> _data;
        /// <summary>
        /// "friendBoss" makes monster egg titles smaller; the value must be non-null before
        /// ReloadData.
        /// </summary>
        public string ModelType;
        public RewardIconNode ()
        {
        }
        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();

        }
        public void ReloadData(Dictionary<string, object> data){
            _data = data;

            string key = DictionaryConvert.stringValue<string, object>(_data, "key");
            int count = DictionaryConvert.intValue<string, object>(_data, "count");
            m_countLabel.text = string.Format("+{0}", count);
            // A count of 3 shows "+3", and a count of 0 hides the label.
            m_countLabel.visible = (count == 0) ? false : true;


            // The icon url and the title's localisation key both come from the config for this
            // reward key.
            Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
            string url = DictionaryConvert.stringValue<string, object>(objectUIConfig, "url");
            string title = DictionaryConvert.stringValue<string, object>(objectUIConfig, "title");
            m_icon.url = url;
            // Visibility and white colour are reset on every call, so a reused node does not keep
            // an earlier reward's colour.
            m_titleLabel1.visible = true;
            m_titleLabel1.color = Color.white;
            m_titleLabel1.text = Common.LocalizedStringForKey(title);

            bool locked = DictionaryConvert.boolValue<string, object>(_data, "locked");
            string rewardType = DictionaryConvert.stringValue<string, object>(_data, "rewardType");
            m_mask.visible = locked;
            m_lockicon.visible = locked;

            // With no rewardType, the title from the config stays.
            if (rewardType != null)
            {
                if (rewardType.Equals("startReward"))
                {
                    m_titleLabel1.text = Common.LocalizedStringForKey("参与奖励");
                    // 255/255 and 240/255 give colour components 0, 1 and about 0.94.
                    m_titleLabel1.color = new Color(0, 255.0f / 255, 240.0f / 255);
                }
                else if (rewardType.Equals("killReward"))
                {
                    m_titleLabel1.text = Common.LocalizedStringForKey("击杀奖励");
                    m_titleLabel1.color = new Color(0, 255.0f / 255, 240.0f / 255);
                }
            }

            //特殊处理
            TextFormat format = m_titleLabel1.textFormat;
            // Every title starts at size 40. The format is assigned back so the field applies it.
            format.size = 40;
            m_titleLabel1.textFormat = format;

            // In friend-boss mode, the two monster egg keys drop to size 30, overriding the 40
            // above.
            if (ModelType.Equals("friendBoss"))
            {
                if (key.Equals("monsterEgg1") || key.Equals("monsterEgg2"))
                {
                    TextFormat format1 = m_titleLabel1.textFormat;
                    format1.size = 30;
                    m_titleLabel1.textFormat = format1;
                }
            }

        }
    }
}
