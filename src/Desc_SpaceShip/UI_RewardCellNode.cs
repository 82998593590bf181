/*
 * Binds a reward cell button. ConstructFromXML reads the m_type controller and nine children,
 * including an item loader, a separate monster loader, a grade component and a time group with its
 * own background, icon and label.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_RewardCellNode : GButton
    {
        public Controller m_type;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GImage m_timeBg;
        public GImage m_timeIcon;
        public GTextField m_timeLabel;
        public GGroup m_time;
        public GGraph m_graph;
        public GLoader m_monsterIcon;
        public GComponent m_gradeNode;
        public const string URL = "ui://xkglr18wkf7i1m";

        public static UI_RewardCellNode CreateInstance()
        {
            return (UI_RewardCellNode)UIPackage.CreateObject("Desc_SpaceShip", "RewardCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_type = GetControllerAt(0);
            m_icon = (GLoader)GetChildAt(0);
            m_countLabel = (GTextField)GetChildAt(1);
            m_timeBg = (GImage)GetChildAt(2);
            m_timeIcon = (GImage)GetChildAt(3);
            m_timeLabel = (GTextField)GetChildAt(4);
            // m_time is a GGroup, so setting its visibility applies to the elements grouped with
            // it in the package layout.
            m_time = (GGroup)GetChildAt(5);
            m_graph = (GGraph)GetChildAt(6);
            m_monsterIcon = (GLoader)GetChildAt(7);
            m_gradeNode = (GComponent)GetChildAt(8);
        }
    }
}
