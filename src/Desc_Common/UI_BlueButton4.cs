/*
 * Wraps BlueButton4, which has the same layout of one controller, four images and a title as
 * BlueButton5, BlueButton6, BlueButton8 and BlueButton11.
 */
namespace Desc_Common
{
    public class UI_BlueButton4 : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GTextField m_title;

        public const string URL = "ui://xg7sz14vp5eng29";

        public UI_BlueButton4()
        {
        }

        /// <summary>
        /// Returns the created object downcast to this type. This succeeds only because BindAll
        /// registers URL with UI_BlueButton4; without that registration the package yields a plain
        /// GButton and the cast throws InvalidCastException.
        /// </summary>
        public static UI_BlueButton4 CreateInstance()
        {
            return (UI_BlueButton4)FairyGUI.UIPackage.CreateObject("Desc_Common", "BlueButton4");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
            this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
            this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
        }
    }
}
