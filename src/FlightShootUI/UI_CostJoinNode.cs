/*
 * Typed view over the CostJoinNode component. It exposes a cost icon, a cost text field and the
 * group containing them, read by index after the base class builds the children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    public class UI_CostJoinNode : GComponent
    {
        public GImage m_costIcon;
        public GTextField m_costLabel;
        public GGroup m_costGrounp;
        public const string URL = "ui://1qgszcx7ed6kv";

        public static UI_CostJoinNode CreateInstance()
        {
            return (UI_CostJoinNode)UIPackage.CreateObject("FlightShootUI", "CostJoinNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The children exist only after this base call, so the lookups must follow it.
            base.ConstructFromXML(xml);

            m_costIcon = (GImage)this.GetChildAt(0);
            m_costLabel = (GTextField)this.GetChildAt(1);
            // The group at index 2 comes after its icon and label members.
            m_costGrounp = (GGroup)this.GetChildAt(2);
        }
    }
}
