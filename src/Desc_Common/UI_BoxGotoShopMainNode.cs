/*
 * Top-level shell that pairs a UI_BoxGotoShopNode content panel at child 0 with a close button at
 * child 1.
 */
namespace Desc_Common
{
    public class UI_BoxGotoShopMainNode : FairyGUI.GComponent
    {
        public UI_BoxGotoShopNode m_node;
        public UI_CloseButton m_closeButton;

        public const string URL = "ui://xg7sz14velkwg3o";

        public UI_BoxGotoShopMainNode()
        {
        }

        public static UI_BoxGotoShopMainNode CreateInstance()
        {
            return (UI_BoxGotoShopMainNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "BoxGotoShopMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Both casts need BindAll to have bound these children's items to UI_BoxGotoShopNode
            // and UI_CloseButton before this component is created.
            this.m_node = (UI_BoxGotoShopNode)this.GetChildAt(0);
            this.m_closeButton = (UI_CloseButton)this.GetChildAt(1);
        }
    }
}
