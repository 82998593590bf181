/*
 * Typed view over FriendRequestNode: a top image and label above a nested
 * UI_FriendRequestListNode, with its own isEmpty controller beside the one the nested list
 * carries.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendRequestNode : GComponent
    {
        public Controller m_isEmpty;
        public GImage m_topBg;
        public GTextField m_topLabel;
        public UI_FriendRequestListNode m_list;
        public const string URL = "ui://xxwn4js47oqag";

        public UI_FriendRequestNode() { }
        public static UI_FriendRequestNode CreateInstance()
        {
            return (UI_FriendRequestNode)UIPackage.CreateObject("Desc_Friend", "FriendRequestNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_isEmpty = GetControllerAt(0);
            m_topBg = (GImage)GetChildAt(0);
            m_topLabel = (GTextField)GetChildAt(1);
            // The nested child comes out as UI_FriendRequestListNode only when that type's
            // extension is registered; otherwise this cast throws.
            m_list = (UI_FriendRequestListNode)GetChildAt(2);
        }
    }
}
