/*
 * Wraps BlueButton7, an icon button whose fifth child is a loader rather than the title text field
 * used by its sibling layouts.
 */
namespace Desc_Common
{
    public class UI_BlueButton7 : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GLoader m_icon;

        public const string URL = "ui://xg7sz14vp48qg2q";

        public UI_BlueButton7()
        {
        }

        public static UI_BlueButton7 CreateInstance()
        {
            return (UI_BlueButton7)FairyGUI.UIPackage.CreateObject("Desc_Common", "BlueButton7");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
            this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
            // The icon is a GLoader, so its picture can be changed at runtime by setting a url on
            // it. Index 4 must hold a loader, or this cast throws.
            this.m_icon = (FairyGUI.GLoader)this.GetChildAt(4);
        }
    }
}
