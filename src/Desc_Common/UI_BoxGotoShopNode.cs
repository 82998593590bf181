/*
 * Content panel with a status controller, two backgrounds, title and body text, and two
 * UI_GotoShopButton buttons.
 */
namespace Desc_Common
{
    public class UI_BoxGotoShopNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_background1;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GTextField m_contentLabel;
        public UI_GotoShopButton m_shopButton;
        public UI_GotoShopButton m_honourButton;

        public const string URL = "ui://xg7sz14vemofg4v";

        public UI_BoxGotoShopNode()
        {
        }

        public static UI_BoxGotoShopNode CreateInstance()
        {
            return (UI_BoxGotoShopNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "BoxGotoShopNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_status = this.GetControllerAt(0);
            // Index 0 is an image and index 1 a component, so swapping these two backgrounds in
            // the package makes the casts throw.
            this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
            this.m_background1 = (FairyGUI.GComponent)this.GetChildAt(1);
            this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(2);
            this.m_contentLabel = (FairyGUI.GTextField)this.GetChildAt(3);
            // Both buttons share one type, so swapping children 4 and 5 in the package would pass
            // the casts and silently swap which field holds the shop button and which the honour
            // button.
            this.m_shopButton = (UI_GotoShopButton)this.GetChildAt(4);
            this.m_honourButton = (UI_GotoShopButton)this.GetChildAt(5);
        }
    }
}
