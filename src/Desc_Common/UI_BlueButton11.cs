/*
 * Button wrapper exposing its state controller, four image parts and the title text that sits
 * above them as child 4.
 */
namespace Desc_Common
{
    public class UI_BlueButton11 : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GTextField m_title;

        public const string URL = "ui://xg7sz14vsyrz4g5n";

        public UI_BlueButton11()
        {
        }

        public static UI_BlueButton11 CreateInstance()
        {
            return (UI_BlueButton11)FairyGUI.UIPackage.CreateObject("Desc_Common", "BlueButton11");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Because indices 0 to 3 are all GImage, reordering the images among themselves passes
            // the casts and only relabels m_n1 to m_n4. Moving the text field off index 4 makes
            // construction throw.
            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
            this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
            this.m_title = (FairyGUI.GTextField)this.GetChildAt(4);
        }
    }
}
