using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Label subclass for TeamAttrNode. It exposes one controller plus a background image, an icon
    /// loader and a count text field, all filled in ConstructFromXML after the base class builds
    /// the XML.
    /// </summary>
    public class UI_TeamAttrNode : GLabel
    {
        public Controller m_status;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public const string URL = "ui://1qgszcx7ovq55";

        public static UI_TeamAttrNode CreateInstance()
        {
            return (UI_TeamAttrNode)UIPackage.CreateObject("FlightShootUI", "TeamAttrNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Controllers and children come into being here.
            base.ConstructFromXML(xml);

            // Controller index 0 is counted apart from child indices.
            m_status = this.GetControllerAt(0);
            m_background = (GImage)this.GetChildAt(0);
            m_icon = (GLoader)this.GetChildAt(1);
            // Callers write the number shown into this text field at child 2.
            m_countLabel = (GTextField)this.GetChildAt(2);
        }
    }
}
