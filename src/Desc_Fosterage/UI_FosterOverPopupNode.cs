/*
 * Wraps the fosterage result popup in a typed class. CreateInstance builds it from the package.
 * ConstructFromXML caches its background and title parts, close and confirm buttons, and the list
 * that holds the result rows.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosterOverPopupNode : GComponent
    {
        public GImage m_background;
        public GImage m_titleBg;
        public GImage m_n2;
        public GTextField m_titleLabel;
        public GButton m_closeButton;
        public GButton m_confirmButton;
        public GList m_list;

        /// <summary>
        /// Desc_FosterageBinder registers this class through this constant, so CreateInstance gets
        /// this exact class.
        /// </summary>
        public const string URL = "ui://za25eug3tcpsj";

        public static UI_FosterOverPopupNode CreateInstance()
        {
            return (UI_FosterOverPopupNode)UIPackage.CreateObject("Desc_Fosterage", "FosterOverPopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_titleBg = (GImage)GetChildAt(1);
            m_n2 = (GImage)GetChildAt(2);
            m_titleLabel = (GTextField)GetChildAt(3);
            m_closeButton = (GButton)GetChildAt(4);
            m_confirmButton = (GButton)GetChildAt(5);
            // The list's contents are filled by callers, not here.
            m_list = (GList)GetChildAt(6);
        }
    }
}
