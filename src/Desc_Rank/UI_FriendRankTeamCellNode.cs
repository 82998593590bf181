/*
 * Team ranking row that binds a background controller and fourteen children. These are a
 * background loader, title and number fields, an avatar and a user name, three team components
 * separated by lines, and a score component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendRankTeamCellNode : GComponent
    {
        public Controller m_backgroundStatus;
        public GLoader m_background;
        public GTextField m_titleLabel;
        public GTextField m_numberLabel;
        public GImage m_line1;
        public GButton m_avatar;
        public GTextField m_userNameLabel;
        public GImage m_line2;
        public GComponent m_team1;
        public GImage m_line3;
        public GComponent m_team2;
        public GImage m_line4;
        public GComponent m_team3;
        public GImage m_line5;
        public GComponent m_scoreNode;
        public const string URL = "ui://eoglv0npk7ih1d";

        public static UI_FriendRankTeamCellNode CreateInstance()
        {
            return (UI_FriendRankTeamCellNode)UIPackage.CreateObject("Desc_Rank", "FriendRankTeamCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controller index 0 refers to the controller list; the background loader below is
            // child 0 of the separate child list.
            m_backgroundStatus = GetControllerAt(0);
            m_background = (GLoader)GetChildAt(0);
            m_titleLabel = (GTextField)GetChildAt(1);
            m_numberLabel = (GTextField)GetChildAt(2);
            m_line1 = (GImage)GetChildAt(3);
            m_avatar = (GButton)GetChildAt(4);
            m_userNameLabel = (GTextField)GetChildAt(5);
            m_line2 = (GImage)GetChildAt(6);
            // Team slots alternate with separator lines, so they land on indices 7, 9 and 11. They
            // are read as plain GComponent, not as UI_RankAvatarNode as in the friend ranking
            // rows.
            m_team1 = (GComponent)GetChildAt(7);
            m_line3 = (GImage)GetChildAt(8);
            m_team2 = (GComponent)GetChildAt(9);
            m_line4 = (GImage)GetChildAt(10);
            m_team3 = (GComponent)GetChildAt(11);
            m_line5 = (GImage)GetChildAt(12);
            m_scoreNode = (GComponent)GetChildAt(13);
        }
    }
}
