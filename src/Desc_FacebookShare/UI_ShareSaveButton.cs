/*
 * Wraps the share panel's save button in a typed class. CreateInstance builds it from the package,
 * and ConstructFromXML caches its first controller, four images, a title and a save icon in child
 * order.
 */
using FairyGUI;

namespace Desc_FacebookShare
{
    public class UI_ShareSaveButton : GButton
    {
        public Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;
        public GImage m_saveIcon;

        public const string URL = "ui://tjwszx47ggsv7";

        public static UI_ShareSaveButton CreateInstance()
        {
            return (UI_ShareSaveButton)UIPackage.CreateObject("Desc_FacebookShare", "ShareSaveButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call builds the controller list and children that the lookups below index
            // into.
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
            // The save icon is read from index 5, after the title, so the item needs six children
            // with these types in this order.
            m_saveIcon = (GImage)GetChildAt(5);
        }
    }
}
