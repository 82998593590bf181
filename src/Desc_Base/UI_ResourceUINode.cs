/*
 * Gives typed access to a resource display node: ConstructFromXML calls the base first, then
 * stores one controller and ten children by their position in the designer's child order.
 * Controllers and children are numbered separately, so m_recoverStatus comes from controller slot
 * 0 while m_background comes from child slot 0. The group m_recover takes child slot 8 and is
 * fetched like any other child, so adding or moving a child in the designer shifts every later
 * index and breaks these casts.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_ResourceUINode : GComponent
    {
        public Controller m_recoverStatus;
        public GImage m_background;
        public GLoader m_resource;
        public UI_ResourceAddButton m_addBtn;
        public GTextField m_title;
        public GComponent m_recoverBg;
        public GTextField m_recoverLabel;
        public GLoader m_recoverResource;
        public GTextField m_recoverCountLabel;
        public GGroup m_recover;
        public GTextField m_fullLabel;
        public const string URL = "ui://rism5asz745im";

        public static UI_ResourceUINode CreateInstance()
        {
            return (UI_ResourceUINode)UIPackage.CreateObject("Desc_Base", "ResourceUINode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_recoverStatus = base.GetControllerAt(0);
            this.m_background = (GImage)base.GetChildAt(0);
            this.m_resource = (GLoader)base.GetChildAt(1);
            // This child must be created as UI_ResourceAddButton, which holds only when its
            // package item maps to that class or a subclass; otherwise the cast throws while the
            // node is built.
            this.m_addBtn = (UI_ResourceAddButton)base.GetChildAt(2);
            this.m_title = (GTextField)base.GetChildAt(3);
            this.m_recoverBg = (GComponent)base.GetChildAt(4);
            this.m_recoverLabel = (GTextField)base.GetChildAt(5);
            this.m_recoverResource = (GLoader)base.GetChildAt(6);
            this.m_recoverCountLabel = (GTextField)base.GetChildAt(7);
            this.m_recover = (GGroup)base.GetChildAt(8);
            this.m_fullLabel = (GTextField)base.GetChildAt(9);
        }
    }
}
