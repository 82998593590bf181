/*
 * Groups four UI_AttributeInfoNode children under one status controller and exposes each node as a
 * field after the package builds the component.
 */
namespace Desc_Common
{
    public class UI_AttributeInfoListNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public UI_AttributeInfoNode m_attributeNode1;
        public UI_AttributeInfoNode m_attributeNode2;
        public UI_AttributeInfoNode m_attributeNode3;
        public UI_AttributeInfoNode m_attributeNode4;

        public const string URL = "ui://xg7sz14vjey6g2h";

        public UI_AttributeInfoListNode()
        {
        }

        public static UI_AttributeInfoListNode CreateInstance()
        {
            return (UI_AttributeInfoListNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "AttributeInfoListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The first controller and children 0 to 3 are read by index. The children are cast to
            // UI_AttributeInfoNode, which works only if BindAll bound that item before this
            // component was created; otherwise each child is a plain GComponent and the cast
            // throws.
            this.m_status = this.GetControllerAt(0);
            this.m_attributeNode1 = (UI_AttributeInfoNode)this.GetChildAt(0);
            this.m_attributeNode2 = (UI_AttributeInfoNode)this.GetChildAt(1);
            this.m_attributeNode3 = (UI_AttributeInfoNode)this.GetChildAt(2);
            this.m_attributeNode4 = (UI_AttributeInfoNode)this.GetChildAt(3);
        }
    }
}
