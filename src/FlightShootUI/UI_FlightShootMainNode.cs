using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootMainNode. It binds backgrounds, close and resource buttons, a
    /// title text field, a graph, and the challenge panel as the UI_FlightShootChallengeNode
    /// subclass, all by display index after the base class builds them. Callers reach the challenge
    /// panel's reward list and open button through m_myChallengeNode.
    /// </summary>
    public class UI_FlightShootMainNode : GComponent
    {
        public GImage m_background1;
        public GComponent m_background2;
        public GButton m_closeButton;
        public GButton m_resourceNode;
        public UI_FlightShootChallengeNode m_myChallengeNode;
        public GTextField m_titleLabel;
        public GGraph m_costGroupTempNode;
        public const string URL = "ui://1qgszcx7ovq58";

        public static UI_FlightShootMainNode CreateInstance()
        {
            // Valid only once BindAll has registered this class and UI_FlightShootChallengeNode.
            return (UI_FlightShootMainNode)UIPackage.CreateObject("FlightShootUI", "FlightShootMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must run before the index lookups, which read children created here.
            base.ConstructFromXML(xml);

            m_background1 = (GImage)this.GetChildAt(0);
            m_background2 = (GComponent)this.GetChildAt(1);
            m_closeButton = (GButton)this.GetChildAt(2);
            m_resourceNode = (GButton)this.GetChildAt(3);
            // The cast needs child 4 to have been built as UI_FlightShootChallengeNode, which
            // requires its factory registration.
            m_myChallengeNode = (UI_FlightShootChallengeNode)this.GetChildAt(4);
            m_titleLabel = (GTextField)this.GetChildAt(5);
            m_costGroupTempNode = (GGraph)this.GetChildAt(6);
        }
    }
}
