/*
 * Extends GButton for the cancel button of a request row. It stores one controller, four images
 * and an icon loader by index after the base class has parsed the XML.
 */
namespace Desc_FriendRequest {
    public class UI_RequestCancelButton : FairyGUI.GButton {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GLoader m_icon;
        public const string URL = "ui://mogyoxm4q2ei7";

        public UI_RequestCancelButton() {
        }

        public static UI_RequestCancelButton CreateInstance() {
            return (UI_RequestCancelButton) FairyGUI.UIPackage.CreateObject("Desc_FriendRequest", "RequestCancelButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            // The base call must come first, because it creates the children and controllers that
            // the index lookups below read.
            base.ConstructFromXML(xml);
            m_button = GetControllerAt(0);
            m_n1 = (FairyGUI.GImage)GetChildAt(0);
            m_n2 = (FairyGUI.GImage)GetChildAt(1);
            m_n3 = (FairyGUI.GImage)GetChildAt(2);
            m_n4 = (FairyGUI.GImage)GetChildAt(3);
            m_icon = (FairyGUI.GLoader)GetChildAt(4);
        }
    }
}
