using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Button subclass for MultifunctionBigButton. It binds a loader for the icon and a title text
    /// field by child index after the base class builds the button.
    /// </summary>
    public class UI_MultifunctionBigButton : GButton
    {
        public GLoader m_icon;
        public GTextField m_title;
        public const string URL = "ui://1qgszcx7ovq57";

        public static UI_MultifunctionBigButton CreateInstance()
        {
            return (UI_MultifunctionBigButton)UIPackage.CreateObject("FlightShootUI", "MultifunctionBigButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The button's children exist only after this base call.
            base.ConstructFromXML(xml);

            // A GLoader, so callers can set the icon's URL to change the picture.
            m_icon = (GLoader)this.GetChildAt(0);
            m_title = (GTextField)this.GetChildAt(1);
        }
    }
}
