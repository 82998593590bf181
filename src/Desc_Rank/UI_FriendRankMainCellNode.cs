/*
 * Ranking row that derives from GButton rather than GComponent. It binds a status controller and
 * thirteen children: a background loader, a rank icon, an avatar button, name and title fields,
 * four team avatar slots, separator lines and a score component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendRankMainCellNode : GButton
    {
        public Controller m_status;
        public GLoader m_background;
        public GComponent m_rankIcon;
        public GImage m_line1;
        public GButton m_avatar;
        public GTextField m_nameLabel;
        public GImage m_line2;
        public GTextField m_titleLabel;
        public UI_RankAvatarNode m_team1;
        public UI_RankAvatarNode m_team2;
        public UI_RankAvatarNode m_team3;
        public UI_RankAvatarNode m_team4;
        public GImage m_line3;
        public GComponent m_scoreNode;
        public const string URL = "ui://eoglv0npbywl17";

        public static UI_FriendRankMainCellNode CreateInstance()
        {
            return (UI_FriendRankMainCellNode)UIPackage.CreateObject("Desc_Rank", "FriendRankMainCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This is the first entry of the controller list, separate from the child indices used
            // below.
            m_status = GetControllerAt(0);
            m_background = (GLoader)GetChildAt(0);
            m_rankIcon = (GComponent)GetChildAt(1);
            m_line1 = (GImage)GetChildAt(2);
            m_avatar = (GButton)GetChildAt(3);
            m_nameLabel = (GTextField)GetChildAt(4);
            m_line2 = (GImage)GetChildAt(5);
            m_titleLabel = (GTextField)GetChildAt(6);
            // The four team slots occupy consecutive indices 7 to 10 and are cast to
            // UI_RankAvatarNode, so that item must be registered as this type before any row is
            // created.
            m_team1 = (UI_RankAvatarNode)GetChildAt(7);
            m_team2 = (UI_RankAvatarNode)GetChildAt(8);
            m_team3 = (UI_RankAvatarNode)GetChildAt(9);
            m_team4 = (UI_RankAvatarNode)GetChildAt(10);
            m_line3 = (GImage)GetChildAt(11);
            m_scoreNode = (GComponent)GetChildAt(12);
        }
    }
}
