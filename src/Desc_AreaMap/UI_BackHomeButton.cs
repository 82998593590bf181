/*
 * Extends GButton for the BackHomeButton item. ConstructFromXML, after GButton has built the
 * layout, binds controller 0 and the four images at children 0 to 3.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_BackHomeButton : GButton
    {
        public Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public const string URL = "ui://xdp1cklceutec";

        public static UI_BackHomeButton CreateInstance()
        {
            return (UI_BackHomeButton)UIPackage.CreateObject("Desc_AreaMap", "BackHomeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // GButton drives its own up and down states through a controller it looks up by name.
            // This field only stores controller 0.
            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
        }
    }
}
