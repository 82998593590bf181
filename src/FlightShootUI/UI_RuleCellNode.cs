using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Label subclass for RuleCellNode, used for one rule entry. It binds a selection icon and a
    /// title text field by child index once the base class has built them.
    /// </summary>
    public class UI_RuleCellNode : GLabel
    {
        public GImage m_selectIcon;
        public GTextField m_title;
        public const string URL = "ui://1qgszcx7ovq51";

        public static UI_RuleCellNode CreateInstance()
        {
            return (UI_RuleCellNode)UIPackage.CreateObject("FlightShootUI", "RuleCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must precede the index lookups.
            base.ConstructFromXML(xml);

            // Order must stay image then text field, or these casts throw.
            m_selectIcon = (GImage)this.GetChildAt(0);
            m_title = (GTextField)this.GetChildAt(1);
        }
    }
}
