/*
 * Holds typed references to the parts of the AreaModeUnlockNode item. CreateInstance builds it
 * from the Desc_AreaMap package, and ConstructFromXML binds two controllers and eight children by
 * index once the base has built them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaModeUnlockNode : GComponent
    {
        public Controller m_mode;
        public Controller m_isNew;
        public GImage m_background;
        public GLoader m_icon;
        public GGraph m_graph;
        public GTextField m_modeLabel;
        public GComponent m_newLabel;
        public GImage m_upgradeIcon;
        public GList m_list;
        public GGroup m_group;
        public const string URL = "ui://xdp1cklcnvvq2z";

        public static UI_AreaModeUnlockNode CreateInstance()
        {
            return (UI_AreaModeUnlockNode)UIPackage.CreateObject("Desc_AreaMap", "AreaModeUnlockNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // m_mode is controller 0 and m_isNew is controller 1. Reordering the controllers in
            // the layout swaps what these fields drive.
            m_mode = GetControllerAt(0);
            m_isNew = GetControllerAt(1);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_graph = (GGraph)GetChildAt(2);
            m_modeLabel = (GTextField)GetChildAt(3);
            m_newLabel = (GComponent)GetChildAt(4);
            m_upgradeIcon = (GImage)GetChildAt(5);
            m_list = (GList)GetChildAt(6);
            // The group is a member of the child list like any displayed object, so it takes the
            // last index, 7.
            m_group = (GGroup)GetChildAt(7);
        }
    }
}
