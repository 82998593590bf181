/*
 * FriendSettingButton extends GButton rather than GComponent, so it keeps button behavior while
 * exposing two controllers, four images, a title field and an icon loader.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendSettingButton : GButton
    {
        public Controller m_button;
        public Controller m_status;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;
        public GLoader m_icon;
        public const string URL = "ui://xxwn4js4p48q17";

        public UI_FriendSettingButton() { }
        public static UI_FriendSettingButton CreateInstance()
        {
            return (UI_FriendSettingButton)UIPackage.CreateObject("Desc_Friend", "FriendSettingButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base GButton construction builds the children first, and the fields below are
            // then looked up by index among them.
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_status = GetControllerAt(1);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
            m_icon = (GLoader)GetChildAt(5);
        }
    }
}
