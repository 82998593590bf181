/*
 * Ranking row variant that binds thirteen children and no controller: a UI_RankBackground4
 * background, a UI_RankMyIconNode rank icon, avatar, name and title fields, a score component and
 * four team avatar slots.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendRankMySelfCellNode : GComponent
    {
        public UI_RankBackground4 m_background;
        public UI_RankMyIconNode m_rankIcon;
        public GImage m_line1;
        public GButton m_avatar;
        public GTextField m_nameLabel;
        public GImage m_line2;
        public GImage m_line5;
        public GComponent m_scoreNode;
        public GTextField m_titleLabel;
        public UI_RankAvatarNode m_team1;
        public UI_RankAvatarNode m_team2;
        public UI_RankAvatarNode m_team3;
        public UI_RankAvatarNode m_team4;
        public const string URL = "ui://eoglv0npfj3314";

        public static UI_FriendRankMySelfCellNode CreateInstance()
        {
            return (UI_FriendRankMySelfCellNode)UIPackage.CreateObject("Desc_Rank", "FriendRankMySelfCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Unlike UI_FriendRankMainCellNode, which reads child 0 as a GLoader beside a status
            // controller, this row reads it as UI_RankBackground4 and binds no controller.
            m_background = (UI_RankBackground4)GetChildAt(0);
            m_rankIcon = (UI_RankMyIconNode)GetChildAt(1);
            m_line1 = (GImage)GetChildAt(2);
            m_avatar = (GButton)GetChildAt(3);
            m_nameLabel = (GTextField)GetChildAt(4);
            m_line2 = (GImage)GetChildAt(5);
            m_line5 = (GImage)GetChildAt(6);
            m_scoreNode = (GComponent)GetChildAt(7);
            m_titleLabel = (GTextField)GetChildAt(8);
            // The team slots sit at 9 to 12 here rather than 7 to 10 as in
            // UI_FriendRankMainCellNode, because an extra line and the score component come before
            // the title.
            m_team1 = (UI_RankAvatarNode)GetChildAt(9);
            m_team2 = (UI_RankAvatarNode)GetChildAt(10);
            m_team3 = (UI_RankAvatarNode)GetChildAt(11);
            m_team4 = (UI_RankAvatarNode)GetChildAt(12);
        }
    }
}
