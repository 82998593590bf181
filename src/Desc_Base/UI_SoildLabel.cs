/*
 * Wraps the SoildLabel component, binding its three text fields to m_title1 through m_title3 in
 * child order 0, 1 and 2; if the designer reorders or retypes these children, the casts in
 * ConstructFromXML throw while the component is created.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_SoildLabel : GComponent
    {
        public GTextField m_title1;
        public GTextField m_title2;
        public GTextField m_title3;
        public const string URL = "ui://rism5aszrclaz";

        public static UI_SoildLabel CreateInstance()
        {
            return (UI_SoildLabel)UIPackage.CreateObject("Desc_Base", "SoildLabel");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_title1 = (GTextField)base.GetChildAt(0);
            this.m_title2 = (GTextField)base.GetChildAt(1);
            this.m_title3 = (GTextField)base.GetChildAt(2);
        }
    }
}
