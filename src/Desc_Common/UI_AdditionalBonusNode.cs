/*
 * Typed view of the AdditionalBonusNode component, with a background component at child 0 and a
 * list at child 1.
 */
namespace Desc_Common
{
    public class UI_AdditionalBonusNode : FairyGUI.GComponent
    {
        public FairyGUI.GComponent m_background;
        public FairyGUI.GList m_textList;

        /// <summary>
        /// BindAll registers this URL to AdditionalBonusNode, so the cast in CreateInstance
        /// succeeds only if that type is this class or derives from it.
        /// </summary>
        public const string URL = "ui://xg7sz14vfcxgg37";

        public UI_AdditionalBonusNode()
        {
        }

        public static UI_AdditionalBonusNode CreateInstance()
        {
            return (UI_AdditionalBonusNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "AdditionalBonusNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.m_background = (FairyGUI.GComponent)this.GetChildAt(0);
            this.m_textList = (FairyGUI.GList)this.GetChildAt(1);
        }
    }
}
