using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootStartTeamCellNode, whose single child is kept as a plain
    /// component in m_gameOverTeamNode.
    /// </summary>
    public class UI_FlightShootStartTeamCellNode : GComponent
    {
        public GComponent m_gameOverTeamNode;
        public const string URL = "ui://1qgszcx7ovq5m";

        public static UI_FlightShootStartTeamCellNode CreateInstance()
        {
            return (UI_FlightShootStartTeamCellNode)UIPackage.CreateObject("FlightShootUI", "FlightShootStartTeamCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 0 must exist and be a component once the base call has built the children.
            m_gameOverTeamNode = (GComponent)this.GetChildAt(0);
        }
    }
}
