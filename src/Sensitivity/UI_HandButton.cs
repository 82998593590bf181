using FairyGUI;
using FairyGUI.Utils;

namespace Sensitivity
{
    /// <summary>
    /// Button subclass for HandButton. It exposes two controllers and three children, filled in
    /// ConstructFromXML once the base class has built them, so callers can switch states and read
    /// the title and images.
    /// </summary>
    public class UI_HandButton : GButton
    {
        public Controller m_button;
        public Controller m_handStatus;
        public GTextField m_title;
        public GImage m_chooseBox;
        public GImage m_pointIcon;
        public const string URL = "ui://m1ppnz1hcv0m1p";

        public static UI_HandButton CreateInstance()
        {
            return (UI_HandButton)UIPackage.CreateObject("Sensitivity", "HandButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must run first so that the controllers and children exist.
            base.ConstructFromXML(xml);

            // Controllers are read by index: 0 for m_button and 1 for m_handStatus. Swapping them
            // in the package swaps what these fields drive.
            m_button = this.GetControllerAt(0);
            m_handStatus = this.GetControllerAt(1);
            // Child indices restart at 0, independent of the controller indices above.
            m_title = (GTextField)this.GetChildAt(0);
            m_chooseBox = (GImage)this.GetChildAt(1);
            m_pointIcon = (GImage)this.GetChildAt(2);
        }
    }
}
