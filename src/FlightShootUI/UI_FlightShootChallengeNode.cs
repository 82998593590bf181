using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootChallengeNode, a panel with a background image, a reward list, a
    /// tips text field and an open button. Its four fields are filled by child index once the base
    /// class has built the component from XML.
    /// </summary>
    public class UI_FlightShootChallengeNode : GComponent
    {
        public GImage m_background;
        public GList m_rewardList;
        public GTextField m_tipsLabel;
        public GButton m_openBtn;
        public const string URL = "ui://1qgszcx7ovq59";

        public static UI_FlightShootChallengeNode CreateInstance()
        {
            // Needs BindAll to have registered this class, or the returned object is not this
            // type.
            return (UI_FlightShootChallengeNode)UIPackage.CreateObject("FlightShootUI", "FlightShootChallengeNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Indices 0 to 3 must match the package's child order; a reorder there breaks these
            // casts.
            m_background = (GImage)this.GetChildAt(0);
            m_rewardList = (GList)this.GetChildAt(1);
            m_tipsLabel = (GTextField)this.GetChildAt(2);
            m_openBtn = (GButton)this.GetChildAt(3);
        }
    }
}
