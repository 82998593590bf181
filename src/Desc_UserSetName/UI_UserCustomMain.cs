/*
 * Typed view over the UserCustomMain component. CreateInstance asks UIPackage for the item. After
 * the base class has built the children from XML, ConstructFromXML stores eight of them in public
 * fields by display index, and callers work through those fields.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_UserSetName
{
    public class UI_UserCustomMain : GComponent
    {
        public GImage m_background;
        public GComponent m_background1;
        public GButton m_okButton;
        public GTextField m_n9;
        public GImage m_inputBg;
        public GImage m_inputBg1;
        public GTextInput m_inputLabel;
        public GGroup m_ground;
        public const string URL = "ui://s7euywh8gpv44";

        public static UI_UserCustomMain CreateInstance()
        {
            // The cast succeeds only when BindAll has registered this class for URL; otherwise the
            // package returns a plain GComponent.
            return (UI_UserCustomMain)UIPackage.CreateObject("Desc_UserSetName", "UserCustomMain");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call creates the children, so every GetChildAt below depends on running
            // after it.
            base.ConstructFromXML(xml);

            // Indices follow the child order in the package. Inserting or moving a child there
            // shifts every later index, and the casts then throw or bind the wrong object.
            m_background = (GImage)this.GetChildAt(0);
            m_background1 = (GComponent)this.GetChildAt(1);
            m_okButton = (GButton)this.GetChildAt(2);
            m_n9 = (GTextField)this.GetChildAt(3);
            m_inputBg = (GImage)this.GetChildAt(4);
            m_inputBg1 = (GImage)this.GetChildAt(5);
            m_inputLabel = (GTextInput)this.GetChildAt(6);
            // The group comes last, so it is read after the members it lays out.
            m_ground = (GGroup)this.GetChildAt(7);
        }
    }
}
