/*
 * Team ranking row that binds nine children by position and no controller. They include a
 * background image, a rank icon, a name field and three title fields, a group and a score
 * component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendRankMyTeamCellNode : GComponent
    {
        public GImage m_background;
        public GComponent m_rankIcon;
        public GImage m_line1;
        public GTextField m_title1;
        public GTextField m_nameLabel;
        public GGroup m_teamGrounp;
        public GTextField m_title2;
        public GTextField m_title3;
        public GComponent m_scoreNode;
        public const string URL = "ui://eoglv0npbywl1c";

        public static UI_FriendRankMyTeamCellNode CreateInstance()
        {
            return (UI_FriendRankMyTeamCellNode)UIPackage.CreateObject("Desc_Rank", "FriendRankMyTeamCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_rankIcon = (GComponent)GetChildAt(1);
            m_line1 = (GImage)GetChildAt(2);
            m_title1 = (GTextField)GetChildAt(3);
            m_nameLabel = (GTextField)GetChildAt(4);
            // A GGroup does not hold its members as children; they remain direct children of this
            // component, which is why the children after it keep counting from index 6.
            m_teamGrounp = (GGroup)GetChildAt(5);
            m_title2 = (GTextField)GetChildAt(6);
            m_title3 = (GTextField)GetChildAt(7);
            m_scoreNode = (GComponent)GetChildAt(8);
        }
    }
}
