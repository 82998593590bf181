/*
 * Shows one friend-boss team entry. Setting MessageData fills the leader, rank, teammates and
 * unread mark, and starts a countdown to the boss close time that updates once per second. Dispose
 * removes the same timer registration. When the time runs out, the countdown stops itself and
 * posts FriendBossOfMyFriendReloadNotification. Before opening the start window, the assist button
 * stores the stage type, stage id and boss info in the battle handler, so the window finds them
 * already set.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Base;
using Desc_Icon;

namespace Desc_FriendBoss
{
    public partial class UI_TeamCellNode
    {
        private FriendBossMessageData _messageData;

        public FriendBossMessageData MessageData
        {
            get { return _messageData; }
            // Every assignment triggers Reload, including null. Reload makes no changes when the
            // data or its boss data is null.
            set
            {
                _messageData = value;
                Reload();
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Awake runs after the base construction, so the bound child fields it touches are
            // already set.
            Awake();
        }

        private void Awake()
        {
            m_assistButton.onClick.Add(HelpBtnEvent);
            Reload();
        }

        void OnUpdating(object param)
        {
            if (_messageData == null || _messageData.BossData == null)
                return;
            FriendBossData data = _messageData.BossData;
            // The value is clamped at zero, so a past close time shows zero rather than a negative
            // value. For example, CloseTime 1000 and NTP time 940 give 60 seconds.
            int time = Mathf.Max(0, data.CloseTime - NTPManger.Instance.time);
            m_endTime.text = Common.RemainingTimeHMS(time, 3);
            // At zero the timer removes itself, so the notification is posted once for each
            // started countdown.
            if (time <= 0)
            {
                Timers.inst.Remove(OnUpdating);
                NotificationCenter.Default.Post("FriendBossOfMyFriendReloadNotification", null);
            }
        }

        private void Reload()
        {
            if (_messageData == null || _messageData.BossData == null)
                return;
            FriendBossData data = _messageData.BossData;
            int friendId = data.friendId;
            FriendData friendData = FriendDataHandler.Instance.GetFriendById(friendId);
            m_teamInfo.m_leaderName.text = friendData.UserName;
            var teamIconNode = m_teamInfo.m_leaderIcon as AvatarNode;
            bool hadVip = friendData.HadVIP;
            teamIconNode.Reload(friendData.UserId, friendData.Avatar.toString(), hadVip, true);

            if (data.Status == true)
            {
                m_status.selectedPage = "Assisted";
            }
            else
            {
                m_status.selectedPage = "Assist";
            }
            var rankScore = m_teamInfo.m_rankScore as UI_RankScoreNode;
            rankScore.m_title.text = data.Score.toString();

            // Rank is zero-based in the data. For example, Rank 0 becomes 1, selects the topRank
            // page and sets the order index to 1. Rank 5 becomes 6 and is shown as text on the
            // otherRank page.
            int rank = data.Rank + 1;
            if (rank >= 1 && rank <= 3)
            {
                m_teamInfo.m_status.selectedPage = "topRank";
                var matchRank = m_teamInfo.m_matchRankIcon as UI_MatchRankIcon;
                matchRank.m_order.selectedIndex = rank;
            }
            else
            {
                m_teamInfo.m_status.selectedPage = "otherRank";
                m_teamInfo.m_otherRankTitle.text = rank.toString();
            }

            m_teamMates.Reload(data);

            // The key joins the friend id and close time with a hyphen, so each boss instance has
            // its own viewed flag. For example, friend 12 and close time 5000 give "12-5000".
            string key = string.Format("{0}-{1}", data.friendId.toString(), data.CloseTime.toString());
            Dictionary<string, object> messageData = MessageDataHandler.Instance.GetMessageData("friendBossInvite", key, false);
            bool viewed = messageData.boolValue("viewed");
            m_newIcon.visible = viewed != true;
            var newIcon = m_newIcon as NewLabelIconNode;
            newIcon.PlayUI1();

            // Removing first keeps a single repeating registration per cell, however often Reload
            // runs. The direct call fills the text without waiting one second.
            Timers.inst.Remove(OnUpdating);
            Timers.inst.Add(1f, -1, OnUpdating);
            OnUpdating(null);
        }

        public override void Dispose()
        {
            Timers.inst.Remove(OnUpdating);
            base.Dispose();
        }

        private void HelpBtnEvent()
        {
            FriendBossData data = _messageData.BossData;
            BattleDataHandler.Instance.stageType = "assistFriendBoss";
            BattleDataHandler.Instance.stageId = data.StageId;
            int bossUserId = data.friendId;
            Dictionary<string, object> infoDict = new Dictionary<string, object>();
            infoDict.Add("bossUserId", bossUserId);
            infoDict.Add("areaId", data.AreaId);
            BattleDataHandler.Instance.stageInfoData = infoDict;

            FriendBossStartWindow window = new FriendBossStartWindow("assistFriendBoss", bossUserId);
            PopupDataHandler.Instance.ShowWindow(window);
        }
    }
}
