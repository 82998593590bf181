/*
 * Binds the FriendBossHelpCellNode item to typed fields. ConstructFromXML, after base
 * construction, reads one controller, m_status, and eight children by index. These include a
 * nested user-info component, a score component, a claim button, a status label and a group.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossHelpCellNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GComponent m_userInfo;
        public GTextField m_helpLabel;
        public GComponent m_scoreNode;
        public GButton m_claimButton;
        public GImage m_infoBg;
        public GTextField m_statusLabel;
        public GGroup m_infoGrounp;
        public const string URL = "ui://xdp1cklcg4t325";

        public static UI_FriendBossHelpCellNode CreateInstance()
        {
            return (UI_FriendBossHelpCellNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossHelpCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The only controller, index 0. Any other controller in the layout stays reachable
            // only through the base lookups.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_userInfo = (GComponent)GetChildAt(1);
            m_helpLabel = (GTextField)GetChildAt(2);
            m_scoreNode = (GComponent)GetChildAt(3);
            m_claimButton = (GButton)GetChildAt(4);
            m_infoBg = (GImage)GetChildAt(5);
            m_statusLabel = (GTextField)GetChildAt(6);
            // The group is the last child, at index 7, following the status label at 6.
            m_infoGrounp = (GGroup)GetChildAt(7);
        }
    }
}
