/*
 * Wraps the fosterage main panel in a typed class. CreateInstance builds it from the package.
 * ConstructFromXML caches an unlock-state controller, tip and experience labels, previous and next
 * buttons around a list, and the title and lock texts shown for the locked state. Callers drive
 * the controller and fill the list.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosterageNode : GComponent
    {
        public Controller m_unlocked;
        public GImage m_background;
        public GTextField m_tipsLabel;
        public GTextField m_expLabel;
        public GGroup m_tips;
        public GButton m_previousBtn;
        public GButton m_nextBtn;
        public GList m_list;
        public GImage m_lockBg;
        public GImage m_titleBg;
        public GImage m_titleShadow;
        public GTextField m_titleLabel;
        public GTextField m_lockedLabel;
        public GTextField m_needLabel;
        public GTextField m_lockTipsLabel;

        /// <summary>
        /// The binder maps this URL to FosterageNode, so the CreateInstance cast succeeds only when
        /// that type is assignable to this class.
        /// </summary>
        public const string URL = "ui://za25eug3tcps9";

        public static UI_FosterageNode CreateInstance()
        {
            return (UI_FosterageNode)UIPackage.CreateObject("Desc_Fosterage", "FosterageNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // This is the only cached controller. Its page values are defined in the package item,
            // not here.
            m_unlocked = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_tipsLabel = (GTextField)GetChildAt(1);
            m_expLabel = (GTextField)GetChildAt(2);
            // The tips group takes its own child slot, after the two labels at indexes 1 and 2.
            m_tips = (GGroup)GetChildAt(3);
            m_previousBtn = (GButton)GetChildAt(4);
            m_nextBtn = (GButton)GetChildAt(5);
            // The list sits between the navigation buttons and the lock images in child order.
            // Paging it with those buttons is left to callers.
            m_list = (GList)GetChildAt(6);
            m_lockBg = (GImage)GetChildAt(7);
            m_titleBg = (GImage)GetChildAt(8);
            m_titleShadow = (GImage)GetChildAt(9);
            m_titleLabel = (GTextField)GetChildAt(10);
            m_lockedLabel = (GTextField)GetChildAt(11);
            m_needLabel = (GTextField)GetChildAt(12);
            // Index 13 is the last read, so the panel needs at least fourteen children of these
            // types in this order.
            m_lockTipsLabel = (GTextField)GetChildAt(13);
        }
    }
}
