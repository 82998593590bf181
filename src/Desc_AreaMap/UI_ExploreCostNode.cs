/*
 * Binds the ExploreCostNode item of Desc_AreaMap. After base construction, ConstructFromXML stores
 * a title text field, an icon image, a count text field and a group, at children 0 to 3.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_ExploreCostNode : GComponent
    {
        public GTextField m_titleLabel;
        public GImage m_icon;
        public GTextField m_countLabel;
        public GGroup m_n18;
        public const string URL = "ui://xdp1cklcc8ay11";

        public static UI_ExploreCostNode CreateInstance()
        {
            return (UI_ExploreCostNode)UIPackage.CreateObject("Desc_AreaMap", "ExploreCostNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // These fields are set only here, so they stay null until FairyGUI has run
            // construction.
            m_titleLabel = (GTextField)GetChildAt(0);
            m_icon = (GImage)GetChildAt(1);
            m_countLabel = (GTextField)GetChildAt(2);
            m_n18 = (GGroup)GetChildAt(3);
        }
    }
}
