/*
 * Wraps a selectable monster entry as a button. CreateInstance builds it from the package.
 * ConstructFromXML caches a status controller, an icon component, mask and selection images, a
 * label and an experience bar by child index.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosterageMonsterNode : GButton
    {
        public Controller m_status;
        public GComponent m_icon;
        public GImage m_itemMask;
        public GImage m_selectIcon;
        public GTextField m_fosterLabel;
        public GProgressBar m_expBar;

        /// <summary>
        /// The binder maps this URL to FosterageMonsterNode, so the cast in CreateInstance needs
        /// that type to derive from this class.
        /// </summary>
        public const string URL = "ui://za25eug3tcpsm";

        public static UI_FosterageMonsterNode CreateInstance()
        {
            return (UI_FosterageMonsterNode)UIPackage.CreateObject("Desc_Fosterage", "FosterageMonsterNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // The icon here is a GComponent rather than a GLoader, so callers work through its own
            // children to change it.
            m_icon = (GComponent)GetChildAt(0);
            m_itemMask = (GImage)GetChildAt(1);
            m_selectIcon = (GImage)GetChildAt(2);
            m_fosterLabel = (GTextField)GetChildAt(3);
            m_expBar = (GProgressBar)GetChildAt(4);
        }
    }
}
