/*
 * Shows the local player's own row in a ranking list. Only the rank, the score and possibly the
 * team come from the RankData object. The id, VIP flag, avatar and name are read from the local
 * user data. If the record carries no team, the team uploaded under "main" is used instead.
 * Assigning RankData redraws the row immediately.
 */
using Desc_Base;
using Desc_Icon;
using FairyGUI;
using System.Collections.Generic;

namespace Desc_Rank
{
    public class RankMyCellNode : UI_RankMyCellNode
    {
        RankData _rankData;
        public RankData RankData
        {
            set
            {
                _rankData = value;
                Reload();
            }
            get { return _rankData; }
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
       
        }
        void Reload()
        {
            if (_rankData == null)
                return;
            // Rank is stored zero-based, so one is added to get the shown place.
            int rank = _rankData.rank + 1;
            int userId = ObjectConvert.toInt(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId());
            int cup = _rankData.score;
            bool hadVip = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP();
            string avatar = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetAvatar();

            Dictionary<string, object> battleTeam = _rankData.battleTeam;
            if (battleTeam == null)
            {
                // With no team in the record, the player's uploaded "main" team is shown instead.
                battleTeam = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleUploadTeamData("main");
            }

            string userName = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserName();
            string userNameShow = Common.LocalizedStringForKey("没有名字");
            // Only a null name is replaced by the localized default; an empty name is shown as it
            // is.
            userName = userName == null ? userNameShow : userName;
           
            UI_RankMyIconNode myIcon = m_rankIcon;
            // A stored rank of -1 yields 0 and the "none" page. Places above three show the number
            // on the "rank" page. Places one to three use "rankTop", with the medal page named by
            // the number, so rank 2 selects page "2".
            if (rank == 0)
            {
                myIcon.m_status.selectedPage = "none";
            }
            else if (rank > 3)
            {
                myIcon.m_status.selectedPage = "rank";
                myIcon.m_rankLabel.text = ObjectConvert.toString(rank);
            }
            else
            {
                myIcon.m_status.selectedPage = "rankTop";
                UI_MatchRankIcon rankIcon = myIcon.m_rankIcon as UI_MatchRankIcon;
                rankIcon.m_order.selectedPage = ObjectConvert.toString(rank);
            }
            // The avatar node is cast on each reload, since ConstructFromResource keeps no
            // reference to it here.
            AvatarNode avatarNode = m_avatar as AvatarNode;
            avatarNode.Reload(userId, avatar, hadVip, false);
            m_nameLabel.text = userName;
            m_cupNode.m_title.text = cup.ToString();

            ReloadTeam(m_team1, battleTeam, 0);
            ReloadTeam(m_team2, battleTeam, 1);
            ReloadTeam(m_team3, battleTeam, 2);
        }
        /// <summary>
        /// A null team hides the slot. Otherwise the hero at teamIndex is matched against the
        /// catalog and given the record's grade and level, and the monster is built from its entry
        /// at the same index.
        /// </summary>
        void ReloadTeam(GComponent com,Dictionary<string,object> battleTeam,int teamIndex)
        {
            BattleTeamIconNode node = com as BattleTeamIconNode;
            node.CanTouch = true;
            
            if (battleTeam == null)
            {
                node.visible = false;
                return;
            }
            node.visible = true;

            Dictionary<string, object> heroData = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "heros"), teamIndex);
            Dictionary<string, object> monsterData = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "monsters"), teamIndex);
            if (heroData == null)
                node.HeroData = null;
            else
            {
                EduHeroData data = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(DictionaryConvert.intValue(heroData, "heroId"));
                if (data == null)
                {
                    node.HeroData = null;
                }
                else
                {
                    EduHeroData eduHeroData = data.copy() as EduHeroData;
                    eduHeroData.grade = DictionaryConvert.intValue(heroData, "grade");
                    eduHeroData.level = DictionaryConvert.intValue(heroData, "level");
                    node.HeroData = eduHeroData;
                }
            }
            if (monsterData == null)
                node.MonsterData = null;
            else
            {
                MonsterInstanceData data = new MonsterInstanceData();
                data.ReloadData(monsterData);
                node.MonsterData = data;
            }
        }
    }
}
