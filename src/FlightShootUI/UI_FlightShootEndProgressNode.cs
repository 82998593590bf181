using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootEndProgressNode. It binds a progress bar, a loader for the boss
    /// icon, a group and a gray icon image by child index after the base class builds them.
    /// </summary>
    public class UI_FlightShootEndProgressNode : GComponent
    {
        public GProgressBar m_leftBar;
        public GLoader m_bossIcon;
        public GGroup m_shipGroup;
        public GImage m_grayIcon;
        public const string URL = "ui://1qgszcx7ovq5p";

        public static UI_FlightShootEndProgressNode CreateInstance()
        {
            return (UI_FlightShootEndProgressNode)UIPackage.CreateObject("FlightShootUI", "FlightShootEndProgressNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Children only exist after this call.
            base.ConstructFromXML(xml);

            // A GProgressBar here, so callers can set its value and maximum directly; index 0 must
            // stay a progress bar.
            m_leftBar = (GProgressBar)this.GetChildAt(0);
            m_bossIcon = (GLoader)this.GetChildAt(1);
            m_shipGroup = (GGroup)this.GetChildAt(2);
            // The gray image follows the group at index 2 in the display order.
            m_grayIcon = (GImage)this.GetChildAt(3);
        }
    }
}
