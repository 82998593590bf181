/*
 * Wraps the TopButton GButton, which has two controllers and three children bound by index.
 * ConstructFromXML takes controller slots 0 and 1 as m_status and m_isNew, then a loader, a text
 * field and a UI_NewIconNode child. That last cast holds only when the child is created as that
 * class or a subclass.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_TopButton : GButton
    {
        public Controller m_status;
        public Controller m_isNew;
        public GLoader m_background;
        public GTextField m_title;
        public UI_NewIconNode m_newIcon;
        public const string URL = "ui://rism5asz745io";

        public static UI_TopButton CreateInstance()
        {
            return (UI_TopButton)UIPackage.CreateObject("Desc_Base", "TopButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_status = base.GetControllerAt(0);
            this.m_isNew = base.GetControllerAt(1);
            this.m_background = (GLoader)base.GetChildAt(0);
            this.m_title = (GTextField)base.GetChildAt(1);
            this.m_newIcon = (UI_NewIconNode)base.GetChildAt(2);
        }
    }
}
