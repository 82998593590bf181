/*
 * Typed view of the AdditionalBonusTopNode component, with the same two-child layout as
 * UI_AdditionalBonusNode: a background component, then a list.
 */
namespace Desc_Common
{
    public class UI_AdditionalBonusTopNode : FairyGUI.GComponent
    {
        public FairyGUI.GComponent m_background;
        public FairyGUI.GList m_textList;

        /// <summary>
        /// This address is bound in BindAll to AdditionalBonusTopNode, and the cast in
        /// CreateInstance depends on that type being this class or a subclass of it.
        /// </summary>
        public const string URL = "ui://xg7sz14vfcxgg38";

        public UI_AdditionalBonusTopNode()
        {
        }

        public static UI_AdditionalBonusTopNode CreateInstance()
        {
            return (UI_AdditionalBonusTopNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "AdditionalBonusTopNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_background = (FairyGUI.GComponent)this.GetChildAt(0);
            this.m_textList = (FairyGUI.GList)this.GetChildAt(1);
        }
    }
}
