/*
 * Typed view over EndProgressBarListNode: a list at child 0 and an effect graph at child 1.
 * UI_FriendBossEndMainNode holds one as its progress list.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_EndProgressBarListNode : GComponent
    {
        public GList m_list;
        public GGraph m_effect;
        public const string URL = "ui://0qndkxbiaq8bb";

        public UI_EndProgressBarListNode() { }
        public static UI_EndProgressBarListNode CreateInstance()
        {
            return (UI_EndProgressBarListNode)UIPackage.CreateObject("Desc_FriendBoss", "EndProgressBarListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // If the editor swaps these two children, both casts throw.
            m_list = (GList)GetChildAt(0);
            m_effect = (GGraph)GetChildAt(1);
        }
    }
}
