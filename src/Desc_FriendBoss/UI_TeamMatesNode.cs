/*
 * Lists up to four teammates of a friend boss in a fixed four-row list. Reload copies the boss's
 * team list and resets the row count, which makes the list call RenderListItem again for each row.
 */
using UnityEngine;
using FairyGUI;
using Desc_Base;
using System.Collections.Generic;

namespace Desc_FriendBoss
{
    public partial class UI_TeamMatesNode
    {
        private FriendBossData _bossData;
        private List<object> _teamList = new List<object>();

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        private void Awake()
        {
            m_list.itemRenderer = RenderListItem;
            // The row count is always four. Rows past the end of the team list show as empty, and
            // entries past the fourth are not shown.
            m_list.numItems = 4;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public void Reload(FriendBossData bossData)
        {
            _bossData = bossData;
            // The list is cleared first, so a null boss or a null team list leaves every row empty
            // instead of showing the previous teammates.
            _teamList.Clear();
            if (_bossData != null)
            {
                List<object> teamList = _bossData.TeamList;
                if (teamList != null)
                {
                    _teamList.AddRange(teamList);
                }
            }
            m_list.numItems = 4;
        }

        private void RenderListItem(int index, GObject obj)
        {
            var item = obj as UI_MateNode;
            // For example, with two teammates, rows 0 and 1 show HaveMate with a name and avatar,
            // and rows 2 and 3 show NoMate.
            if (index < _teamList.Count)
            {
                item.m_status.selectedPage = "HaveMate";
                Dictionary<string, object> teamDict = _teamList.dictionaryValue(index);
                item.m_mate1Name.text = teamDict.stringValue("userName");
                var avatarNode = item.m_avatarNode as AvatarNode;
                bool hadVip = teamDict.boolValue("hadVIP");
                int userId = teamDict.intValue("userId");
                int avatar = teamDict.intValue("avatar");
                avatarNode.Reload(userId, avatar.toString(), hadVip, true);
            }
            else
            {
                item.m_status.selectedPage = "NoMate";
            }
        }
    }
}
