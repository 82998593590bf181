/*
 * Extends GProgressBar and binds its graph at index 0 and its bar image at index 1 once the base
 * progress bar has read its XML.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_CutProgressBar : GProgressBar
    {
        public GGraph m_n1;

        public GImage m_bar;
        public const string URL = "ui://x4mpde7cxdfw30";

        public static UI_CutProgressBar CreateInstance()
        {
            return (UI_CutProgressBar)UIPackage.CreateObject("AttackUI", "CutProgressBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_n1 = (GGraph)GetChildAt(0);
            m_bar = (GImage)GetChildAt(1);
        }
    }
}
