/*
 * Wraps the Desc_Friend component FriendMaskListNode, exposing its list at child index 0 and a
 * graph at index 1 as typed fields once FairyGUI builds the component from its XML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendMaskListNode : GComponent
    {
        public GList m_list;
        public GGraph m_n3;
        public const string URL = "ui://xxwn4js4omhg1f";

        public UI_FriendMaskListNode() { }
        public static UI_FriendMaskListNode CreateInstance()
        {
            return (UI_FriendMaskListNode)UIPackage.CreateObject("Desc_Friend", "FriendMaskListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_list = (GList)GetChildAt(0);
            m_n3 = (GGraph)GetChildAt(1);
        }
    }
}
