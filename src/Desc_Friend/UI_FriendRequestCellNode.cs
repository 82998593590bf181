/*
 * Typed view over one friend-request row: a hasNew controller plus a background, confirm and
 * refuse buttons, an avatar button, a name label and a newIcon component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendRequestCellNode : GComponent
    {
        public Controller m_hasNew;
        public GImage m_background;
        public GButton m_confirmButton;
        public GButton m_refuseButton;
        public GButton m_avatar;
        public GTextField m_nameLabel;
        public GComponent m_newIcon;
        public const string URL = "ui://xxwn4js4g9xll";

        public UI_FriendRequestCellNode() { }
        public static UI_FriendRequestCellNode CreateInstance()
        {
            return (UI_FriendRequestCellNode)UIPackage.CreateObject("Desc_Friend", "FriendRequestCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call must come first because it creates the children and controllers that
            // the index lookups below read; without it GetChildAt would find none.
            base.ConstructFromXML(xml);

            m_hasNew = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_confirmButton = (GButton)GetChildAt(1);
            m_refuseButton = (GButton)GetChildAt(2);
            m_avatar = (GButton)GetChildAt(3);
            m_nameLabel = (GTextField)GetChildAt(4);
            m_newIcon = (GComponent)GetChildAt(5);
        }
    }
}
