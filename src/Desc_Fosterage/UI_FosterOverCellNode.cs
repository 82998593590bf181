/*
 * Wraps one row of the fosterage result list in a typed class. CreateInstance builds it from the
 * package. ConstructFromXML caches images, an icon loader, level, fosterage and experience labels,
 * a grade component and an experience progress bar by child index.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosterOverCellNode : GComponent
    {
        public GImage m_background;
        public GImage m_detailBg;
        public GLoader m_icon;
        public GTextField m_levelLabel;
        public GComponent m_gradeNode;
        public GProgressBar m_expBar;
        public GTextField m_fosterageLabel;
        public GTextField m_expLabel;

        /// <summary>
        /// The binder maps this URL to FosterOverCellNode, so the CreateInstance cast holds only
        /// when that type derives from this class.
        /// </summary>
        public const string URL = "ui://za25eug3tcpsn";

        public static UI_FosterOverCellNode CreateInstance()
        {
            return (UI_FosterOverCellNode)UIPackage.CreateObject("Desc_Fosterage", "FosterOverCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_detailBg = (GImage)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
            m_levelLabel = (GTextField)GetChildAt(3);
            m_gradeNode = (GComponent)GetChildAt(4);
            // The progress bar's value and range are set by callers, not here.
            m_expBar = (GProgressBar)GetChildAt(5);
            m_fosterageLabel = (GTextField)GetChildAt(6);
            m_expLabel = (GTextField)GetChildAt(7);
        }
    }
}
