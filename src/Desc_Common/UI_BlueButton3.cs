/*
 * Button wrapper with a background image, an icon image and a title. Unlike the other blue buttons
 * here, it has no controller field.
 */
namespace Desc_Common
{
    public class UI_BlueButton3 : FairyGUI.GButton
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GImage m_icon;
        public FairyGUI.GTextField m_title;

        public const string URL = "ui://xg7sz14vp5eng27";

        public UI_BlueButton3()
        {
        }

        public static UI_BlueButton3 CreateInstance()
        {
            return (UI_BlueButton3)FairyGUI.UIPackage.CreateObject("Desc_Common", "BlueButton3");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Both images are GImage, so the casts do not check their order; only the text field's
            // position at index 2 is checked.
            this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_icon = (FairyGUI.GImage)this.GetChildAt(1);
            this.m_title = (FairyGUI.GTextField)this.GetChildAt(2);
        }
    }
}
