/*
 * Binds the team cell's named fields to the controller and children that FairyGUI builds from the
 * package component, and offers a factory that creates that component by package and name.
 * ConstructFromXML runs after the base class has built the children and fills each field by its
 * index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_FriendBoss
{
    public partial class UI_TeamCellNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public UI_TeamRankInfo m_teamInfo;
        public GImage m_line1;
        public UI_TeamMatesNode m_teamMates;
        public GImage m_line2;
        public GTextField m_endTitle;
        public GTextField m_endTime;
        public GGroup m_endTimer;
        public UI_MultifunctionButton m_assistButton;
        public UI_MultifunctionButton m_assistedButton;
        public UI_MultifunctionButton m_grabButton;
        public GComponent m_newIcon;
        public const string URL = "ui://0qndkxbikyzc1n";

        public static UI_TeamCellNode CreateInstance()
        {
            return (UI_TeamCellNode)UIPackage.CreateObject("Desc_FriendBoss", "TeamCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Each cast assumes the child at that index has that type in the package layout.
            // Reordering the children there without changing these indexes makes a cast throw or
            // binds the wrong element.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_teamInfo = (UI_TeamRankInfo)GetChildAt(1);
            m_line1 = (GImage)GetChildAt(2);
            m_teamMates = (UI_TeamMatesNode)GetChildAt(3);
            m_line2 = (GImage)GetChildAt(4);
            m_endTitle = (GTextField)GetChildAt(5);
            m_endTime = (GTextField)GetChildAt(6);
            m_endTimer = (GGroup)GetChildAt(7);
            m_assistButton = (UI_MultifunctionButton)GetChildAt(8);
            m_assistedButton = (UI_MultifunctionButton)GetChildAt(9);
            m_grabButton = (UI_MultifunctionButton)GetChildAt(10);
            m_newIcon = (GComponent)GetChildAt(11);
        }
    }
}
