/*
 * Shows one incoming friend request: the sender's name, avatar and up to three teams, an unread
 * mark, and whether the request was accepted, refused or is still pending. Setting FriendData
 * drives Reload, which reads the friend and request lists from FriendDataHandler to pick the
 * status page. Confirming or refusing disables both buttons. The confirm-result notification,
 * registered at construction and unregistered in Dispose, turns them back on.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Base;
using Desc_Icon;

namespace Desc_FriendRequest
{
    public class FriendRequestCellNode : UI_FriendRequestCellNode
    {
        private FriendData _friendData;

        public FriendData FriendData
        {
            get { return _friendData; }
            set
            {
                _friendData = value;
                Reload();
            }
        }

        public override void Dispose()
        {
            // Unregistering here keeps the notification callback from reaching a disposed cell.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            m_confirmButton.onClick.Add(ConfirmBtnEvent);
            m_cancelButton.onClick.Add(CancelBtnEvent);

            NotificationCenter.Default.Register("FriendConfirmFriendResultNotification", this,
                (NotificationMessage msg) =>
                {
                    ConfirmFriendResult(msg);
                });
        }

        private void Reload()
        {
            m_nameLabel.text = _friendData.UserName;
            var iconNode = m_avatarNode as AvatarNode;
            bool hadVip = _friendData.HadVIP;
            iconNode.Reload(_friendData.UserId, _friendData.Avatar.toString(), hadVip, true);

            // Teams 0, 1 and 2 of the sender's team data fill the three team nodes in order.
            ReloadTeam(m_team1 as TeamNode, _friendData.UsingTeam, 0);
            ReloadTeam(m_team2 as TeamNode, _friendData.UsingTeam, 1);
            ReloadTeam(m_team3 as TeamNode, _friendData.UsingTeam, 2);

            FriendData data = FriendDataHandler.Instance.GetFriendById(_friendData.UserId);
            // An existing friend takes priority. Otherwise, a request that is still pending shows
            // the buttons ("none"), and a request that is no longer found is shown as refused.
            if (data != null)
            {
                m_status.selectedPage = "added";
            }
            else
            {
                var request = FriendDataHandler.Instance.GetRequestById(_friendData.UserId);
                if (request != null)
                {
                    m_status.selectedPage = "none";
                }
                else
                {
                    m_status.selectedPage = "refused";
                }
            }

            Dictionary<string, object> messageData = MessageDataHandler.Instance.GetMessageData("friendMessage", _friendData.UserId.toString(), false);
            bool viewed = messageData.boolValue("viewed");
            // Unviewed messages select YES, which PlayAnimation checks before it plays the new
            // label.
            m_hasNew.selectedPage = viewed ? "NO" : "YES";

            PlayAnimation();
        }

        private void ReloadTeam(TeamNode team, Dictionary<string, object> battleTeam, int teamIndex)
        {
            // Without team data, both units are cleared, so a reused node does not keep an earlier
            // sender's team.
            if (battleTeam == null)
            {
                team.HeroData = null;
                team.MonsterData = null;
                return;
            }
            // Heroes and monsters are parallel lists indexed by team, so teamIndex picks the same
            // team's entry from each list.
            Dictionary<string, object> heroDict = battleTeam.listValue("heros").dictionaryValue(teamIndex);
            Dictionary<string, object> monsterDict = battleTeam.listValue("monsters").dictionaryValue(teamIndex);
            if (heroDict == null)
            {
                team.HeroData = null;
            }
            else
            {
                int heroId = heroDict.intValue("heroId");
                EduHeroData heroConfig = HeroDataHandler.Instance.GetHeroData(heroId);
                if (heroConfig == null)
                {
                    team.HeroData = null;
                }
                else
                {
                    // Grade and level are written on the object returned by copy(), not on the
                    // config that the handler returned.
                    EduHeroData data = heroConfig.copy() as EduHeroData;
                    data.grade = heroDict.intValue("grade");
                    data.level = heroDict.intValue("level");
                    team.HeroData = data;
                }
            }

            if (monsterDict == null)
            {
                team.MonsterData = null;
            }
            else
            {
                MonsterInstanceData data = new MonsterInstanceData();
                data.ReloadData(monsterDict);
                team.MonsterData = data;
            }
        }

        public void PlayAnimation()
        {
            if (!m_hasNew.selectedPage.Equals("YES"))
                return;
            var iconNode = m_newIcon as NewLabelIconNode;
            iconNode.PlayUI1();
        }

        private void ConfirmFriendResult(NotificationMessage msg)
        {
            m_confirmButton.touchable = true;
            m_cancelButton.touchable = true;
        }

        private void ConfirmBtnEvent()
        {
            // Both buttons stay disabled until ConfirmFriendResult re-enables them, so a second
            // tap cannot send another request in the meantime.
            m_confirmButton.touchable = false;
            m_cancelButton.touchable = false;
            FriendDataHandler.Instance.ConfirmFriend(_friendData.UserId, true);
        }

        private void CancelBtnEvent()
        {
            // Refusing needs confirmation in an alert. The request is sent and the buttons are
            // disabled only in the confirm callback; the other callback is null.
            AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("好友请求"), Common.LocalizedStringForKey("是否拒绝对方的邀请？"),
                AlertWindowStatus.Confirm, () =>
                {
                    FriendDataHandler.Instance.ConfirmFriend(_friendData.UserId, false);
                    m_confirmButton.touchable = false;
                    m_cancelButton.touchable = false;
                }, null);
            PopupDataHandler.Instance.ShowWindow(alert);
        }
    }
}
