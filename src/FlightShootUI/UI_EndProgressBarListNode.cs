/*
 * Typed view over EndProgressBarListNode. It holds a list at child 0 and a graph at child 1,
 * filled in ConstructFromXML after the base class creates them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    public class UI_EndProgressBarListNode : GComponent
    {
        public GList m_progressList;
        public GGraph m_effect;
        public const string URL = "ui://1qgszcx7ovq5s";

        public static UI_EndProgressBarListNode CreateInstance()
        {
            return (UI_EndProgressBarListNode)UIPackage.CreateObject("FlightShootUI", "EndProgressBarListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must precede the lookups, since children are created here.
            base.ConstructFromXML(xml);

            // Child order in the package must stay list then graph, or these casts throw.
            m_progressList = (GList)this.GetChildAt(0);
            m_effect = (GGraph)this.GetChildAt(1);
        }
    }
}
