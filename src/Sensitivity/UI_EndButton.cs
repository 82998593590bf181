using FairyGUI;
using FairyGUI.Utils;

namespace Sensitivity
{
    /// <summary>
    /// Button subclass for EndButton. It exposes its first controller, a background image and a
    /// title text field, filled in ConstructFromXML after the base class builds them.
    /// </summary>
    public class UI_EndButton : GButton
    {
        public Controller m_button;
        public GImage m_endButtonBg;
        public GTextField m_title;
        public const string URL = "ui://m1ppnz1hcv0m1o";

        public static UI_EndButton CreateInstance()
        {
            return (UI_EndButton)UIPackage.CreateObject("Sensitivity", "EndButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Controllers and children exist only after this.
            base.ConstructFromXML(xml);

            // Controller index 0, counted separately from the child indices that follow.
            m_button = this.GetControllerAt(0);
            m_endButtonBg = (GImage)this.GetChildAt(0);
            m_title = (GTextField)this.GetChildAt(1);
        }
    }
}
