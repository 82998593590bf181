/*
 * Second attribute entry layout with the same parts as UI_AttributeInfoNode: a status controller,
 * a background image, an icon loader and a value text.
 */
namespace Desc_Common
{
    public class UI_AttributeInfoNode2 : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_valueLabel;

        public const string URL = "ui://xg7sz14vgz6ag49";

        public UI_AttributeInfoNode2()
        {
        }

        public static UI_AttributeInfoNode2 CreateInstance()
        {
            return (UI_AttributeInfoNode2)FairyGUI.UIPackage.CreateObject("Desc_Common", "AttributeInfoNode2");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Each cast checks the child's type at its position, so inserting a new element before
            // index 2 in the package shifts the text field and makes construction throw.
            this.m_status = this.GetControllerAt(0);
            this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
            this.m_valueLabel = (FairyGUI.GTextField)this.GetChildAt(2);
        }
    }
}
