/*
 * Wraps a selectable buff icon and binds the icon image and a selection graph by child index once
 * the base class has built its children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffSelectIconNode : GComponent
    {
        public GImage m_icon;

        public GGraph m_selectGraph;
        public const string URL = "ui://x4mpde7cjes14z";

        public static UI_BuffSelectIconNode CreateInstance()
        {
            return (UI_BuffSelectIconNode)UIPackage.CreateObject("AttackUI", "BuffSelectIconNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_icon = (GImage)GetChildAt(0);
            // As child 1, the graph is drawn above the icon.
            m_selectGraph = (GGraph)GetChildAt(1);
        }
    }
}
