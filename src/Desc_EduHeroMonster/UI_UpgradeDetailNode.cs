/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds one controller and eleven children, indices 0 to 10. UI_UpgradeDetailMainNode holds
    /// this node as child 1.
    /// </summary>
    public class UI_UpgradeDetailNode : GComponent
    {
        public Controller m_status;
        public GImage m_upgradeEffect;
        public GImage m_background1;
        public GComponent m_titleBackground;
        public GLoader m_icon;
        public GTextField m_titleLabel;
        public GTextField m_titleLabel1;
        public GComponent m_curGradeNode;
        public GTextField m_growthArrow;
        public GComponent m_nextGradeNode;
        public GList m_growthListNode;
		public GGraph m_guideTouchNode;
		public const string URL = "ui://xwtc9pn8emof54";

		public static UI_UpgradeDetailNode CreateInstance()
		{
			return (UI_UpgradeDetailNode)UIPackage.CreateObject("Desc_EduHeroMonster","UpgradeDetailNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Controller 0 and child 0 come from separate lists, so both lookups using index 0 are
            // correct.
            m_status = GetControllerAt(0);
            m_upgradeEffect = (GImage)GetChildAt(0);
            m_background1 = (GImage)GetChildAt(1);
            // m_titleBackground is a GComponent, not a GImage, even though both background fields
            // around it are images.
            m_titleBackground = (GComponent)GetChildAt(2);
            m_icon = (GLoader)GetChildAt(3);
            m_titleLabel = (GTextField)GetChildAt(4);
            m_titleLabel1 = (GTextField)GetChildAt(5);
            // m_curGradeNode and m_nextGradeNode share the GComponent type and are split only by
            // index, 6 and 8, with the GTextField at 7 between them.
            m_curGradeNode = (GComponent)GetChildAt(6);
            m_growthArrow = (GTextField)GetChildAt(7);
            m_nextGradeNode = (GComponent)GetChildAt(8);
            m_growthListNode = (GList)GetChildAt(9);
            // The GGraph at index 10 is the last child. Adding a child after it would not break
            // these casts, but inserting one earlier shifts every later field.
            m_guideTouchNode = (GGraph)GetChildAt(10);
        }
    }
}
