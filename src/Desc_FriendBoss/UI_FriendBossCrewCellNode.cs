/*
 * Typed view over one crew cell: status and crewStatus controllers, the crewNull image, an avatar
 * button, crew and user name labels and a score component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendBossCrewCellNode : GComponent
    {
        public Controller m_status;
        public Controller m_crewStatus;
        public GImage m_crewNull;
        public GButton m_crewAvatar;
        public GTextField m_crewName;
        public GTextField m_userNameLabel;
        public GComponent m_scoreNode;
        public const string URL = "ui://0qndkxbi11td41y";

        public UI_FriendBossCrewCellNode() { }
        public static UI_FriendBossCrewCellNode CreateInstance()
        {
            return (UI_FriendBossCrewCellNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossCrewCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The two controllers are read in order, so adding a controller before them in the
            // editor shifts both.
            m_status = GetControllerAt(0);
            m_crewStatus = GetControllerAt(1);
            m_crewNull = (GImage)GetChildAt(0);
            m_crewAvatar = (GButton)GetChildAt(1);
            m_crewName = (GTextField)GetChildAt(2);
            m_userNameLabel = (GTextField)GetChildAt(3);
            // The score node is cast only to GComponent, so any component type placed there in the
            // editor passes this cast.
            m_scoreNode = (GComponent)GetChildAt(4);
        }
    }
}
