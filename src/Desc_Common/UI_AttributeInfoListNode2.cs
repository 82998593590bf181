/*
 * Same four-slot layout as UI_AttributeInfoListNode, built from UI_AttributeInfoNode2 children
 * plus a status controller.
 */
namespace Desc_Common
{
    public class UI_AttributeInfoListNode2 : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public UI_AttributeInfoNode2 m_attributeNode1;
        public UI_AttributeInfoNode2 m_attributeNode2;
        public UI_AttributeInfoNode2 m_attributeNode3;
        public UI_AttributeInfoNode2 m_attributeNode4;

        /// <summary>
        /// BindAll binds this address to AttributeInfoListNode2, so the cast in CreateInstance
        /// requires that type to be this class or to derive from it.
        /// </summary>
        public const string URL = "ui://xg7sz14vgz6ag4a";

        public UI_AttributeInfoListNode2()
        {
        }

        public static UI_AttributeInfoListNode2 CreateInstance()
        {
            return (UI_AttributeInfoListNode2)FairyGUI.UIPackage.CreateObject("Desc_Common", "AttributeInfoListNode2");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_status = this.GetControllerAt(0);
            // Children 0 to 3 must be items already bound to UI_AttributeInfoNode2 when this
            // component is created, or these casts throw.
            this.m_attributeNode1 = (UI_AttributeInfoNode2)this.GetChildAt(0);
            this.m_attributeNode2 = (UI_AttributeInfoNode2)this.GetChildAt(1);
            this.m_attributeNode3 = (UI_AttributeInfoNode2)this.GetChildAt(2);
            this.m_attributeNode4 = (UI_AttributeInfoNode2)this.GetChildAt(3);
        }
    }
}
