/*
 * Binds a designer-built FairyGUI component from the Desc_Base package to typed fields.
 * CreateInstance builds it from the package, and ConstructFromXML, which runs during that build,
 * picks out the background, title and icon children by their position.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_RankScoreNode : GComponent
    {
        public GImage m_bg;
        public GTextField m_title;
        public GLoader m_icon;
        public const string URL = "ui://rism5aszgbih1f";

        public static UI_RankScoreNode CreateInstance()
        {
            return (UI_RankScoreNode)UIPackage.CreateObject("Desc_Base", "RankScoreNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_bg = (GImage)base.GetChildAt(0);
            this.m_title = (GTextField)base.GetChildAt(1);
            this.m_icon = (GLoader)base.GetChildAt(2);
        }
    }
}
