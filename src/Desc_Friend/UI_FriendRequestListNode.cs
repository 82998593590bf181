/*
 * Typed view over FriendRequestListNode: an isEmpty controller, the list at child 0 and a graph at
 * child 1, bound by index after FairyGUI builds the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendRequestListNode : GComponent
    {
        public Controller m_isEmpty;
        public GList m_list;
        public GGraph m_n3;
        public const string URL = "ui://xxwn4js4omhg1g";

        public UI_FriendRequestListNode() { }
        public static UI_FriendRequestListNode CreateInstance()
        {
            return (UI_FriendRequestListNode)UIPackage.CreateObject("Desc_Friend", "FriendRequestListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are counted separately from children, so the index 0 here and the index
            // 0 on the next line refer to different collections.
            m_isEmpty = GetControllerAt(0);
            m_list = (GList)GetChildAt(0);
            m_n3 = (GGraph)GetChildAt(1);
        }
    }
}
