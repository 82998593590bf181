/*
 * Wraps the battle event node and binds a background, an icon, an event time bar, an open-time
 * image, and title and time labels by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_EventNode : GComponent
    {
        public GImage m_bg;

        public GImage m_icon;

        public UI_EventTimeBar m_timeBar;

        public GImage m_timeOpen;

        public GTextField m_titleLabel;

        public GTextField m_timeLabel;
        public const string URL = "ui://x4mpde7cwoc04k";

        public static UI_EventNode CreateInstance()
        {
            return (UI_EventNode)UIPackage.CreateObject("AttackUI", "EventNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            m_icon = (GImage)GetChildAt(1);
            // This child is cast to UI_EventTimeBar, which the AttackUI binder registers under a
            // literal URL; the binder must run before this node is built.
            m_timeBar = (UI_EventTimeBar)GetChildAt(2);
            m_timeOpen = (GImage)GetChildAt(3);
            m_titleLabel = (GTextField)GetChildAt(4);
            m_timeLabel = (GTextField)GetChildAt(5);
        }
    }
}
