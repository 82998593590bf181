/*
 * Wraps the ResourceUI button; its first child is cast to UI_ResourceUINode, so that cast holds
 * only when the child's package item is created as that class or a subclass.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_ResourceUI : GButton
    {
        public UI_ResourceUINode m_resourceNode;
        public const string URL = "ui://rism5asz745il";

        public static UI_ResourceUI CreateInstance()
        {
            return (UI_ResourceUI)UIPackage.CreateObject("Desc_Base", "ResourceUI");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_resourceNode = (UI_ResourceUINode)base.GetChildAt(0);
        }
    }
}
