/*
 * Binds the FriendBossInvitePopupNode item. After base construction, ConstructFromXML stores a
 * background image, a close button and a nested UI_FriendBossInviteNode at children 0, 1 and 2.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInvitePopupNode : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public UI_FriendBossInviteNode m_node;
        public const string URL = "ui://xdp1cklceutee";

        public static UI_FriendBossInvitePopupNode CreateInstance()
        {
            return (UI_FriendBossInvitePopupNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInvitePopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_closeButton = (GButton)GetChildAt(1);
            // m_node is the last child, index 2, so by default it draws over the close button at
            // 1.
            m_node = (UI_FriendBossInviteNode)GetChildAt(2);
        }
    }
}
