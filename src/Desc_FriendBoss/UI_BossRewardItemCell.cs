/*
 * A FairyGUI component for one segment of a boss reward strip. ConstructFromXML binds the
 * controller and children by index. ConstructFromResource then calls Awake, which casts the reward
 * child and sets the list's item renderer. UpdateData chooses the middle or right page, loads the
 * list from the reward config named by rewardId into _rewardList, and sets numItems. Setting
 * numItems makes the list call RenderListItem for each entry.
 */
namespace Desc_FriendBoss
{
    using Desc_CommonDashAndFriend;
    using FairyGUI;
    using FairyGUI.Utils;
    using System.Collections.Generic;
    using UnityEngine;
    using QuavoLin;

    public class UI_BossRewardItemCell : GComponent
    {
        private Dictionary<string, object> _data;
        private int _index;
        private UI_DashSubRewardNode _rewardNode;
        private List<object> _rewardList;
        public Controller m_status;
        public GComponent m_rewardNode;
        public UI_FriendBossAvatarNode m_bossAvatarNode;
        public GImage m_rightBg;
        public GImage m_middleBg;
        public const string URL = "ui://0qndkxbi11td424";

        public UI_BossRewardItemCell()
        {
        }

        private void Awake()
        {
            // Needs m_rewardNode to be bound by ConstructFromXML already, and requires that child
            // to be a UI_DashSubRewardNode; otherwise the renderer assignment throws.
            this._rewardNode = this.m_rewardNode as UI_DashSubRewardNode;
            this._rewardNode.m_rewardList.itemRenderer = new ListItemRenderer(this.RenderListItem);
            // Created once here and cleared in place by each UpdateData, so the renderer always
            // reads the latest rewards.
            this._rewardList = new List<object>();
        }

        public static UI_BossRewardItemCell CreateInstance()
        {
            return (UI_BossRewardItemCell) UIPackage.CreateObject("Desc_FriendBoss", "BossRewardItemCell");
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.Awake();
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            // Children are bound by position, so reordering them in the package changes which
            // object each cast receives.
            this.m_status = base.GetControllerAt(0);
            this.m_rewardNode = (GComponent) base.GetChildAt(0);
            this.m_bossAvatarNode = (UI_FriendBossAvatarNode) base.GetChildAt(1);
            this.m_rightBg = (GImage) base.GetChildAt(2);
            this.m_middleBg = (GImage) base.GetChildAt(3);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// The icon url comes from the object UI config looked up by the reward's key. A positive
        /// count gets a plus sign, for example 5 shows "+5", while 0 or a negative count is shown
        /// as it is, for example -2 shows "-2".
        /// </summary>
        private void RenderListItem(int index, GObject obj)
        {
            UI_DashRewardCellNode node = obj as UI_DashRewardCellNode;
            Dictionary<string, object> data = ListConvert.dictionaryValue<object>(this._rewardList, index);
            string iconKey = DictionaryConvert.stringValue<string, object>(data, "key", null);
            int count = DictionaryConvert.intValue<string, object>(data, "count", 0);
            Dictionary<string, object> objectUIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(iconKey);
            string iconUrl = DictionaryConvert.stringValue<string, object>(objectUIConfig, "url", null);
            node.m_icon.url = iconUrl;
            if (count > 0)
            {
                node.m_countLabel.text = "+" + count;
            }
            else
            {
                node.m_countLabel.text = string.Empty + count;
            }
        }

        public void UpdateData(Dictionary<string, object> data, int index, bool isEnd)
        {
            this._data = data;
            this._index = index;
            // The last segment (isEnd true) uses the right page; every other segment uses the
            // middle page.
            this.m_status.selectedPage = !isEnd ? "middle" : "right";
            int rewardId = DictionaryConvert.intValue<string, object>(this._data, "rewardId", 0);
            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
            List<object> rewards = DictionaryConvert.listValue<string, object>(rewardConfig, "list", null);
            // Clearing before the null check means a config without a list produces zero items
            // instead of leaving the previous rewards.
            this._rewardList.Clear();
            if (rewards != null)
            {
                this._rewardList.AddRange(rewards);
            }
            // Setting numItems makes the list render one item per reward through RenderListItem,
            // so this must come after _rewardList is filled.
            this._rewardNode.m_rewardList.numItems = this._rewardList.Count;
        }
    }
}
