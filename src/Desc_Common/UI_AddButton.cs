/*
 * Typed wrapper for the package's AddButton button; once the package has built it, its state
 * controller and four image parts are available as fields.
 */
namespace Desc_Common
{
    public class UI_AddButton : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;

        public const string URL = "ui://xg7sz14vkyzcg5b";

        public UI_AddButton()
        {
        }

        public static UI_AddButton CreateInstance()
        {
            return (UI_AddButton)FairyGUI.UIPackage.CreateObject("Desc_Common", "AddButton");
        }

        /// <summary>
        /// Fields are picked by position, so the package's child order must stay four images at
        /// indices 0 to 3. Giving any of them another type makes a cast throw, and reordering them
        /// binds a different image to each field.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
            this.m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            this.m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
        }
    }
}
