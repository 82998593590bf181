/*
 * Fills one row of a daily ranking list from a raw dictionary record. Assigning RankData stores
 * the record and redraws the row at once. Reload reads the player's id, zero-based ranking, cup
 * count, name, avatar and VIP flag. It then selects a numbered badge or a top-three medal and
 * passes team slots 0, 1 and 2 to ReloadTeam. ReloadTeam looks up the hero at that index in the
 * shared hero catalog and builds a monster from the monster entry at the same index.
 */
using Desc_Base;
using Desc_Icon;
using FairyGUI;
using System.Collections.Generic;

namespace Desc_Rank
{
    public class RankDayReportCellNode : UI_RankDayReportCellNode
    {
        AvatarNode _avatarNode;

        /// <summary>
        /// Raw record for one ranked player. The RankData setter calls Reload right away, and
        /// Reload uses the avatar node cast in ConstructFromResource, so construction must come
        /// before the first assignment.
        /// </summary>
        Dictionary<string, object> _rankData;
        public Dictionary<string, object> RankData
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
            _avatarNode = m_avatar as AvatarNode;
        }

        void Reload()
        {
            if (_rankData == null)
                return;
            int userId = DictionaryConvert.intValue(_rankData, "userId");
            // The stored ranking is zero-based; adding one gives the shown place, so a stored 0
            // shows as first and a stored 6 shows as 7.
            int ranking = DictionaryConvert.intValue(_rankData, "ranking") + 1;
            int cup = DictionaryConvert.intValue(_rankData, "cup");
            string userName = DictionaryConvert.stringValue(_rankData, "userName", Common.LocalizedStringForKey("没有名字"));
            int userAvatar = DictionaryConvert.intValue(_rankData, "userAvatar");

            bool hadVip = DictionaryConvert.boolValue(_rankData, "hadVIP");

            int u_id = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId();
            // On the local player's own row, the VIP flag comes from the local user data instead
            // of the record.
            if (userId == u_id)
            {
                hadVip = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetVIP();
            }

            // Places above three show page 0 of the order controller with the number as text.
            // Places one to three pick medal pages 1 to 3. A place of zero or less matches no
            // branch and leaves the page unchanged.
            if (ranking > 3)
            {
                UI_MatchRankIcon icon = m_rankIcon as UI_MatchRankIcon;
                icon.m_order.selectedPage = "0";
                icon.m_label.text = ObjectConvert.toString(ranking);
            }
            else
            {
                UI_MatchRankIcon icon = m_rankIcon as UI_MatchRankIcon;
                if (ranking == 1)
                    icon.m_order.selectedPage = "1";
                else if (ranking == 2)
                    icon.m_order.selectedPage = "2";
                else if (ranking == 3)
                    icon.m_order.selectedPage = "3";
            }
            Dictionary<string, object> battleTeam = DictionaryConvert.dictionaryValue(_rankData, "battleTeam");
            _avatarNode.Reload(userId, userAvatar.ToString(), hadVip, true);
            m_nameLabel.text = userName;
            m_cupNode.m_title.text = cup.ToString();

            ReloadTeam(m_team1, battleTeam, 0);
            ReloadTeam(m_team2, battleTeam, 1);
            ReloadTeam(m_team3, battleTeam, 2);
        }

        void ReloadTeam(GComponent com, Dictionary<string, object> battleTeam, int teamIndex)
        {
            BattleTeamIconNode node = com as BattleTeamIconNode;
            node.CanTouch = true;

            if (battleTeam == null)
            {
                node.visible = false;
                return;
            }
            node.visible = true;

            // The hero and the monster for a slot come from the same teamIndex of the parallel
            // lists under heros and monsters.
            Dictionary<string, object> heroData = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "heros"), teamIndex);
            Dictionary<string, object> monsterData = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "monsters"), teamIndex);
            if (heroData == null)
                node.HeroData = null;
            else
            {
                // If the hero id is missing from the hero catalog, the slot shows no hero.
                EduHeroData data = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(DictionaryConvert.intValue(heroData, "heroId"));
                if (data == null)
                {
                    node.HeroData = null;
                }
                else
                {
                    // The record's grade and level are set on the copy() result before it is
                    // handed to the slot.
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
