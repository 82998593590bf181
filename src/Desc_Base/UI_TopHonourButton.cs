/*
 * Wraps the TopHonourButton GButton: after the base call, ConstructFromXML takes controller slot 0
 * as m_isNew and four children in order: a background image, a title text, a UI_NewLabelIconNode2
 * child and a group at index 3. The group counts as a child in its own right, so it takes a slot
 * like any other.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_TopHonourButton : GButton
    {
        public Controller m_isNew;
        public GImage m_background;
        public GTextField m_title;
        public UI_NewLabelIconNode2 m_newIcon;
        public GGroup m_groundNode;
        public const string URL = "ui://rism5asz745ip";

        public static UI_TopHonourButton CreateInstance()
        {
            return (UI_TopHonourButton)UIPackage.CreateObject("Desc_Base", "TopHonourButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_isNew = base.GetControllerAt(0);
            this.m_background = (GImage)base.GetChildAt(0);
            this.m_title = (GTextField)base.GetChildAt(1);
            this.m_newIcon = (UI_NewLabelIconNode2)base.GetChildAt(2);
            this.m_groundNode = (GGroup)base.GetChildAt(3);
        }
    }
}
