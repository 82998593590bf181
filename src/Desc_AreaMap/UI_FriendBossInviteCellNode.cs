/*
 * Binds the FriendBossInviteCellNode item. After base construction, ConstructFromXML stores
 * controller 0 as m_status and six children at 0 to 5: a background, two nested components, an
 * invite button, an info image and a status label.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInviteCellNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GComponent m_headInfo;
        public GComponent m_battleInfo;
        public GButton m_inviteButton;
        public GImage m_infoBg;
        public GTextField m_statusLabel;
        public const string URL = "ui://xdp1cklceuted";

        public static UI_FriendBossInviteCellNode CreateInstance()
        {
            return (UI_FriendBossInviteCellNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInviteCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_headInfo = (GComponent)GetChildAt(1);
            m_battleInfo = (GComponent)GetChildAt(2);
            // m_inviteButton is a plain GButton at index 3, so it is built without a custom class
            // of its own.
            m_inviteButton = (GButton)GetChildAt(3);
            m_infoBg = (GImage)GetChildAt(4);
            m_statusLabel = (GTextField)GetChildAt(5);
        }
    }
}
