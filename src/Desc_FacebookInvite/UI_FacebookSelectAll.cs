/*
 * Wraps the select-all row in a typed class. CreateInstance builds it from the package, and
 * ConstructFromXML caches a background, a label and the toggle button by child index.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_FacebookSelectAll : GComponent
    {
        public GImage m_background;
        public GTextField m_selectAllLabel;
        public UI_SelectAllButton m_selectAllButton;

        public const string URL = "ui://hwv4xlj0q7vu8";

        public static UI_FacebookSelectAll CreateInstance()
        {
            return (UI_FacebookSelectAll)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookSelectAll");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_selectAllLabel = (GTextField)GetChildAt(1);
            // This cast works only if the child's package item is registered to build
            // UI_SelectAllButton.
            m_selectAllButton = (UI_SelectAllButton)GetChildAt(2);
        }
    }
}
