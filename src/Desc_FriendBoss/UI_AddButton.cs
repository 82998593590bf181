/*
 * AddButton is a GButton with a background image, an add icon and a title held in a group; its URL
 * constant is the same string the binder registers for this class.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_AddButton : GButton
    {
        public GImage m_n1;
        public GImage m_addIcon;
        public GTextField m_title;
        public GGroup m_titleGrounp;
        public const string URL = "ui://0qndkxbi11td42r";

        public UI_AddButton() { }
        public static UI_AddButton CreateInstance()
        {
            return (UI_AddButton)UIPackage.CreateObject("Desc_FriendBoss", "AddButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_n1 = (GImage)GetChildAt(0);
            m_addIcon = (GImage)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
            // The group is child 3, after the items it holds, matching the editor's child order.
            m_titleGrounp = (GGroup)GetChildAt(3);
        }
    }
}
