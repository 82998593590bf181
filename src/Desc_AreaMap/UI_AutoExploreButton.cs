/*
 * Extends GButton for the AutoExploreButton item of Desc_AreaMap. CreateInstance builds it, and
 * ConstructFromXML, after GButton's own construction, stores four children by index: two images,
 * an effect graph and a text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AutoExploreButton : GButton
    {
        public GImage m_background;
        public GGraph m_effectSa;
        public GImage m_label;
        public GTextField m_label1;
        public const string URL = "ui://xdp1cklckc4v3y";

        public static UI_AutoExploreButton CreateInstance()
        {
            return (UI_AutoExploreButton)UIPackage.CreateObject("Desc_AreaMap", "AutoExploreButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_effectSa = (GGraph)GetChildAt(1);
            // m_label at 2 is an image, not text. Text goes through m_label1 at 3.
            m_label = (GImage)GetChildAt(2);
            m_label1 = (GTextField)GetChildAt(3);
        }
    }
}
