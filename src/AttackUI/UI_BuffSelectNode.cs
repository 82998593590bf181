/*
 * Wraps the buff selection panel: a background, a mask node for the icon, a mask image, a
 * selection progress bar and a time label, each bound by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffSelectNode : GComponent
    {
        public GImage m_bg;

        public UI_BuffSelectMaskNode m_iconNode;

        public GImage m_mask;

        public UI_BuffSelectProgressBar m_bar;

        public GTextField m_timeLabel;
        public const string URL = "ui://x4mpde7cjes14y";

        public static UI_BuffSelectNode CreateInstance()
        {
            return (UI_BuffSelectNode)UIPackage.CreateObject("AttackUI", "BuffSelectNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            // Child 1 is cast to UI_BuffSelectMaskNode and child 3 to UI_BuffSelectProgressBar;
            // the AttackUI binder registers both.
            m_iconNode = (UI_BuffSelectMaskNode)GetChildAt(1);
            m_mask = (GImage)GetChildAt(2);
            m_bar = (UI_BuffSelectProgressBar)GetChildAt(3);
            m_timeLabel = (GTextField)GetChildAt(4);
        }
    }
}
