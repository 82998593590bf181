/*
 * Typed view over the FriendNode component: a tab controller, a background image, three sub-tab
 * buttons and three content nodes, each filled by position after FairyGUI builds the children from
 * XML. CreateInstance is the entry point, and the fields stay null until ConstructFromXML runs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendNode : GComponent
    {
        public Controller m_tab;
        public GImage m_tabBackground;
        public UI_FriendSubTabButton m_friendAddButton;
        public UI_FriendSubTabButton m_friendListTabButton;
        public UI_FriendSubTabButton m_friendRequestButton;
        public UI_FriendAddNode m_friendAddNode;
        public UI_FriendListNode m_friendListNode;
        public UI_FriendRequestNode m_friendRequestNode;
        public const string URL = "ui://xxwn4js47oqaf";

        public UI_FriendNode() { }
        public static UI_FriendNode CreateInstance()
        {
            return (UI_FriendNode)UIPackage.CreateObject("Desc_Friend", "FriendNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controller and child indices follow the editor's order, so moving a child in the
            // editor makes these casts throw InvalidCastException or bind the wrong object.
            m_tab = GetControllerAt(0);
            m_tabBackground = (GImage)GetChildAt(0);
            m_friendAddButton = (UI_FriendSubTabButton)GetChildAt(1);
            m_friendListTabButton = (UI_FriendSubTabButton)GetChildAt(2);
            m_friendRequestButton = (UI_FriendSubTabButton)GetChildAt(3);
            m_friendAddNode = (UI_FriendAddNode)GetChildAt(4);
            m_friendListNode = (UI_FriendListNode)GetChildAt(5);
            m_friendRequestNode = (UI_FriendRequestNode)GetChildAt(6);
        }
    }
}
