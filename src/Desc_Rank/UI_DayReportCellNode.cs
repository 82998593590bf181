/*
 * Daily report row that caches eleven children by position after base construction. They include
 * three graph nodes, a rank icon, a cup node, an avatar button, a name field and a title node.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_DayReportCellNode : GComponent
    {
        public GGraph m_bgDownSaNode;
        public GImage m_background;
        public UI_RankMyIconNode m_rankIcon;
        public GImage m_line1;
        public GImage m_line2;
        public UI_RankCupNode m_cupNode;
        public GButton m_avatar;
        public GTextField m_nameLabel;
        public GGraph m_bgUpSaNode;
        public GGraph m_UpSaNode;
        public UI_DayReportTitleNode m_rankTitleNode;
        public const string URL = "ui://eoglv0npdln0p";

        public static UI_DayReportCellNode CreateInstance()
        {
            return (UI_DayReportCellNode)UIPackage.CreateObject("Desc_Rank", "DayReportCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_bgDownSaNode = (GGraph)GetChildAt(0);
            m_background = (GImage)GetChildAt(1);
            // The rank icon, cup and title children are cast to UI_RankMyIconNode, UI_RankCupNode
            // and UI_DayReportTitleNode, which Desc_RankBinder.BindAll registers. Creating this
            // row before that registration makes these casts throw.
            m_rankIcon = (UI_RankMyIconNode)GetChildAt(2);
            m_line1 = (GImage)GetChildAt(3);
            m_line2 = (GImage)GetChildAt(4);
            m_cupNode = (UI_RankCupNode)GetChildAt(5);
            m_avatar = (GButton)GetChildAt(6);
            m_nameLabel = (GTextField)GetChildAt(7);
            m_bgUpSaNode = (GGraph)GetChildAt(8);
            m_UpSaNode = (GGraph)GetChildAt(9);
            m_rankTitleNode = (UI_DayReportTitleNode)GetChildAt(10);
        }
    }
}
