/*
 * Shows one reward of a friend-boss result: its count as "+n", an icon found by the reward key in
 * the object UI config, and a label naming the reward type.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Base;
using Desc_Icon;

namespace Desc_GameOver
{
    public class FriendsBossItemNode : UI_FriendsBossItemNode
    {
        private Dictionary<string, object> _data;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

        }

        public void ReloadData(Dictionary<string, object> data)
        {
            _data = data;

            string key = _data.stringValue("key");
            int count = _data.intValue("count");
            // For example, a count of 5 shows "+5".
            m_countLabel.text = string.Format("+{0}", count);
            Dictionary<string, object> config = ObjectDataHandler.Instance.GetObjectUIConfig(key);
            m_icon.url = config.stringValue("url");

            string rewardType = _data.stringValue("rewardType");
            // A missing type hides the label. The start and kill types get their localized names.
            // Any other type keeps the label visible with empty text.
            if (rewardType != null)
            {
                m_tipsLabel.visible = true;
                if (rewardType.Equals("startReward"))
                {
                    m_tipsLabel.text = Common.LocalizedStringForKey("参与奖励");
                }
                else if (rewardType.Equals("killReward"))
                {
                    m_tipsLabel.text = Common.LocalizedStringForKey("击杀奖励");
                }
                else
                {
                    m_tipsLabel.text = string.Empty;
                }
            }
            else
            {
                m_tipsLabel.visible = false;
            }
        }
    }
}
