using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootRewardFirstNode. It binds two background and icon images, a popup
    /// component with its text, gold and score icons, and a label, reading each by child index
    /// after the base class builds them.
    /// </summary>
    public class UI_FlightShootRewardFirstNode : GComponent
    {
        public GImage m_leftBg;
        public GImage m_icon;
        public GComponent m_popup;
        public GTextField m_popupText;
        public GImage m_goldIcon;
        public GImage m_scoreIcon;
        public GTextField m_label;
        public const string URL = "ui://1qgszcx7ovq5d";

        public static UI_FlightShootRewardFirstNode CreateInstance()
        {
            // Needs BindAll to have registered this class before it runs.
            return (UI_FlightShootRewardFirstNode)UIPackage.CreateObject("FlightShootUI", "FlightShootRewardFirstNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds the children the lookups depend on.
            base.ConstructFromXML(xml);

            // Seven children at indices 0 to 6. A reorder in the package breaks these casts.
            m_leftBg = (GImage)this.GetChildAt(0);
            m_icon = (GImage)this.GetChildAt(1);
            // The popup is a component at index 2, while its text is a separate child at index 3,
            // not a child inside the popup.
            m_popup = (GComponent)this.GetChildAt(2);
            m_popupText = (GTextField)this.GetChildAt(3);
            m_goldIcon = (GImage)this.GetChildAt(4);
            m_scoreIcon = (GImage)this.GetChildAt(5);
            m_label = (GTextField)this.GetChildAt(6);
        }
    }
}
