/*
 * FriendSubTabButton is a GButton with a hasNew controller and a second controller, a background
 * loader, a title and a newLabel component; UI_FriendNode casts three of its children to this
 * type.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendSubTabButton : GButton
    {
        public Controller m_hasNew;
        public Controller m_button;
        public GLoader m_background;
        public GTextField m_title;
        public GComponent m_newLabel;
        public const string URL = "ui://xxwn4js47oqae";

        public UI_FriendSubTabButton() { }
        public static UI_FriendSubTabButton CreateInstance()
        {
            return (UI_FriendSubTabButton)UIPackage.CreateObject("Desc_Friend", "FriendSubTabButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_hasNew = GetControllerAt(0);
            m_button = GetControllerAt(1);
            // The background is a GLoader rather than a GImage, so its content can be set through
            // its url at runtime.
            m_background = (GLoader)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_newLabel = (GComponent)GetChildAt(2);
        }
    }
}
