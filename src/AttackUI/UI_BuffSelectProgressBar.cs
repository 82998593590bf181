/*
 * Extends GProgressBar with typed access to its background graph and bar image, bound by child
 * index after the base progress bar setup.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffSelectProgressBar : GProgressBar
    {
        public GGraph m_bg;

        public GImage m_bar;
        public const string URL = "ui://x4mpde7cin9w58";

        public static UI_BuffSelectProgressBar CreateInstance()
        {
            return (UI_BuffSelectProgressBar)UIPackage.CreateObject("AttackUI", "BuffSelectProgressBar");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GGraph)GetChildAt(0);
            m_bar = (GImage)GetChildAt(1);
        }
    }
}
