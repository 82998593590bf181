/*
 * One attribute entry: a status controller, a background image, a loader for the icon and a text
 * field for the value.
 */
namespace Desc_Common
{
    public class UI_AttributeInfoNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_valueLabel;

        public const string URL = "ui://xg7sz14vjey6g2i";

        public UI_AttributeInfoNode()
        {
        }

        public static UI_AttributeInfoNode CreateInstance()
        {
            return (UI_AttributeInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "AttributeInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Order matters: child 0 is the image, 1 the loader and 2 the text. GetControllerAt(0)
            // also needs the component to define at least one controller, or the indexed lookup
            // throws.
            this.m_status = this.GetControllerAt(0);
            this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
            this.m_valueLabel = (FairyGUI.GTextField)this.GetChildAt(2);
        }
    }
}
