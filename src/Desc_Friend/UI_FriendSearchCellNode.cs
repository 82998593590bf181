/*
 * Typed view over one search-result row: a hasRequest controller, a background, cancel and request
 * buttons, a name label and an avatar button, bound by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendSearchCellNode : GComponent
    {
        public Controller m_hasRequest;
        public GImage m_background;
        public GButton m_cancelButton;
        public GButton m_requestButton;
        public GTextField m_nameLabel;
        public GButton m_avatar;
        public const string URL = "ui://xxwn4js48fd5q";

        public UI_FriendSearchCellNode() { }
        public static UI_FriendSearchCellNode CreateInstance()
        {
            return (UI_FriendSearchCellNode)UIPackage.CreateObject("Desc_Friend", "FriendSearchCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // In this row the avatar is the last child (index 4), after the name label, so the
            // field order follows this component's own editor order and not the request row's.
            m_hasRequest = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_cancelButton = (GButton)GetChildAt(1);
            m_requestButton = (GButton)GetChildAt(2);
            m_nameLabel = (GTextField)GetChildAt(3);
            m_avatar = (GButton)GetChildAt(4);
        }
    }
}
