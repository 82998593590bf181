/*
 * One leaderboard row built from RankData: rank badge, avatar, name, score and three team icons.
 * Setting RankData runs Reload, and ConstructFromResource must already have cached the avatar
 * node. On the current user's own row, VIP, name and avatar come from UserDataHandler instead of
 * the ranking data. The teams come from the "heros" and "monsters" lists in battleTeam, read at
 * positions 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using Desc_Base;
using Desc_Icon;

namespace Desc_Rank
{
    public class RankCellNode : UI_RankCellNode
    {

        private AvatarNode _avatarNode;

        private RankData _rankData;

        public RankCellNode()
        {

        }

        public RankData RankData
        {
            get
            {
                return _rankData;
            }
            set
            {
                _rankData = value;
                Reload();
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _avatarNode = m_avatar as AvatarNode;

        }


        private void Reload()
        {
            if (_rankData == null)
            {
                return;
            }

            int userId = _rankData.userId;

            // Stored rank is zero-based; 0 displays as 1.
            int rank = _rankData.rank + 1;

            int score = _rankData.score;

            string userName = _rankData.userName;

            int avatar = _rankData.userAvatar;

            bool hasVIP = _rankData.hadVIP;


            // Comparing against the local user id decides whether the row's values are replaced
            // with the local profile.
            int myUserId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();

            //是自己的时候单独处理数据
            if (userId == myUserId)
            {
                hasVIP = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP();
                userName = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserName();
                string strNoName = Common.LocalizedStringForKey("没有名字");
                // A null local name falls back to the localized no-name text.
                userName = userName == null ? strNoName : userName;
                avatar = ObjectConvert.toInt(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetAvatar(), 0);
            }

            //设置等级样式

            if (rank > 3)
            {
                // Ranks above 3 use the normal style: order page "0", with the number written into
                // the label.
                m_status.selectedPage = "normal";

                UI_MatchRankIcon node = m_rankIcon as UI_MatchRankIcon;
                node.m_order.selectedPage = "0";

                node.m_label.text = rank.ToString();
            }
            else
            {
                // Ranks 1 to 3 use the top style. The number picks both the background page
                // ("rank1" for first) and the order page.
                m_status.selectedPage = "top";

                UI_MatchRankIcon node = m_rankIcon as UI_MatchRankIcon;

                m_background.m_status.selectedPage = string.Format("rank{0}", rank);
                node.m_order.selectedPage = rank.ToString();

            }


            //其他数据的设置

            Dictionary<string, object> battleTeam = _rankData.battleTeam;

            // The avatar id is passed as text.
            _avatarNode.Reload(userId, avatar.ToString(), hasVIP, true);

            m_nameLabel.text = userName;

            m_cupNode.m_title.text = score.ToString();

            // Team indexes 0, 1 and 2 fill m_team1, m_team2 and m_team3.
            ReloadTeam(m_team1, battleTeam, 0);
            ReloadTeam(m_team2, battleTeam, 1);
            ReloadTeam(m_team3, battleTeam, 2);
        }

        /// <summary>
        /// com must be a BattleTeamIconNode. With no battleTeam the icon is hidden and nothing else
        /// is set.
        /// </summary>
        private void ReloadTeam(GComponent com, Dictionary<string, object> battleTeam, int teamIndex)
        {
            BattleTeamIconNode node = com as BattleTeamIconNode;
            node.CanTouch = true;

            if (battleTeam == null)
            {
                node.visible = false;
                return;
            }
            node.visible = true;


            // teamIndex picks this team's entry from each list; a null result leaves that side
            // empty.
            Dictionary<string, object> hero = ListConvert.dictionaryValue(DictionaryConvert.listValue<string, object>(battleTeam, "heros"), teamIndex);
         
            Dictionary<string, object> monster = ListConvert.dictionaryValue(DictionaryConvert.listValue<string, object>(battleTeam, "monsters"), teamIndex);

            //英雄数据

            if (hero == null)
            {
                node.HeroData = null;
            }
            else
            {
                EduHeroData temHeroData = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(DictionaryConvert.intValue(hero, "heroId"));
                // A hero id the local handler does not know shows as an empty slot.
                if (temHeroData == null)
                {
                    node.HeroData = null;
                }
                else
                {

                    // Grade and level from the ranking are written onto the object returned by
                    // copy(), not onto the one GetHeroData returned.
                    EduHeroData heroData = temHeroData.copy() as EduHeroData;
                    heroData.grade = DictionaryConvert.intValue(hero, "grade");
                    heroData.level = DictionaryConvert.intValue(hero, "level");
                    node.HeroData = heroData;
                }



            }

            //宠物数据

            if (monster == null)
            {
                node.MonsterData = null;
            }
            else
            {
                // A new monster instance is filled straight from the ranking dictionary.
                MonsterInstanceData monsterData = new MonsterInstanceData();
                monsterData.ReloadData(monster);
                node.MonsterData = monsterData;
            }


        }




    }
}
