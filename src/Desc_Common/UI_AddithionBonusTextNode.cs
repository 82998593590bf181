/*
 * Wraps the package's AddithionBonusTextNode component, whose single text field is exposed as
 * m_title after construction.
 */
namespace Desc_Common
{
    public class UI_AddithionBonusTextNode : FairyGUI.GComponent
    {
        public FairyGUI.GTextField m_title;

        public const string URL = "ui://xg7sz14vfcxgg39";

        public UI_AddithionBonusTextNode()
        {
        }

        public static UI_AddithionBonusTextNode CreateInstance()
        {
            return (UI_AddithionBonusTextNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "AddithionBonusTextNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 0 must hold a text field; any other child type there makes this cast throw
            // during creation.
            this.m_title = (FairyGUI.GTextField)this.GetChildAt(0);
        }
    }
}
