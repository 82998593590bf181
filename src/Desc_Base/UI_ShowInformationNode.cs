/*
 * Wraps the Desc_Base ShowInformationNode component, which holds a background image and a text
 * field; CreateInstance builds it from the package, and ConstructFromXML, called during that
 * build, binds the two children by index 0 and 1.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_ShowInformationNode : GComponent
    {
        public GImage m_background;
        public GTextField m_text;
        public const string URL = "ui://rism5asz745i8";

        public static UI_ShowInformationNode CreateInstance()
        {
            return (UI_ShowInformationNode)UIPackage.CreateObject("Desc_Base", "ShowInformationNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_background = (GImage)base.GetChildAt(0);
            this.m_text = (GTextField)base.GetChildAt(1);
        }
    }
}
