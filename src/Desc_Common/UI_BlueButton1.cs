/*
 * Button wrapper with two controllers, button first and status second, over a loader background
 * and a title text field.
 */
namespace Desc_Common
{
    public class UI_BlueButton1 : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.Controller m_status;
        public FairyGUI.GLoader m_background;
        public FairyGUI.GTextField m_title;

        public const string URL = "ui://xg7sz14vtlofg1z";

        public UI_BlueButton1()
        {
        }

        public static UI_BlueButton1 CreateInstance()
        {
            return (UI_BlueButton1)FairyGUI.UIPackage.CreateObject("Desc_Common", "BlueButton1");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are read by index, so the button controller must stay first and status
            // second in the package. Swapping them would not throw, but each field would then
            // drive the other state.
            this.m_button = this.GetControllerAt(0);
            this.m_status = this.GetControllerAt(1);
            this.m_background = (FairyGUI.GLoader)this.GetChildAt(0);
            this.m_title = (FairyGUI.GTextField)this.GetChildAt(1);
        }
    }
}
