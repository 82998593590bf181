/*
 * Binds the FriendBossHelpNode item, a tabbed node. After base construction, ConstructFromXML
 * stores controller 0 as m_tab and six children: a background, two tab buttons with an extra image
 * between them, a nested help list and a nested invite list.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossHelpNode : GComponent
    {
        public Controller m_tab;
        public GImage m_background;
        public GButton m_tab2;
        public GImage m_tabExtraBg;
        public GButton m_tab1;
        public UI_FriendBossHelpListNode m_helpListNode;
        public UI_FriendBossInviteListNode m_inviteListNode;
        public const string URL = "ui://xdp1cklcg4t320";

        public static UI_FriendBossHelpNode CreateInstance()
        {
            return (UI_FriendBossHelpNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossHelpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_tab = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            // m_tab2 is child 1 and m_tab1 is child 3, with m_tabExtraBg at 2 between them, so tab
            // numbers do not follow index order.
            m_tab2 = (GButton)GetChildAt(1);
            m_tabExtraBg = (GImage)GetChildAt(2);
            m_tab1 = (GButton)GetChildAt(3);
            m_helpListNode = (UI_FriendBossHelpListNode)GetChildAt(4);
            m_inviteListNode = (UI_FriendBossInviteListNode)GetChildAt(5);
        }
    }
}
