/*
 * Wraps the Desc_Base ResourceAddButton as a GButton subclass; after the base call,
 * ConstructFromXML keeps the first child, an image, in m_addBtn so callers need not look it up
 * again.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_ResourceAddButton : GButton
    {
        public GImage m_addBtn;
        public const string URL = "ui://rism5asz745iq";

        public static UI_ResourceAddButton CreateInstance()
        {
            return (UI_ResourceAddButton)UIPackage.CreateObject("Desc_Base", "ResourceAddButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_addBtn = (GImage)base.GetChildAt(0);
        }
    }
}
