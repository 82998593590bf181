/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Derives from GButton, so the base call also gives it button behaviour. It binds two
    /// controllers and nine children by position.
    /// </summary>
    public class UI_MonsterItemNode : GButton
    {
        public Controller m_status;
        public Controller m_skillLevelUpStatus;
        public GImage m_background;
        public GLoader m_icon;
        public GImage m_gradeBackground;
        public GComponent m_gradeNode;
        public GImage m_levelShowBackground;
        public GTextField m_levelLabel;
        public GImage m_itemMask;
        public GImage m_selectIcon;
        public GTextField m_skillUpgradeLevelLabel;
		public const string URL = "ui://xwtc9pn8l2tt1x";

		public static UI_MonsterItemNode CreateInstance()
		{
			return (UI_MonsterItemNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Two controllers at indices 0 and 1 of the controller list; their numbering is
            // independent of the children that follow.
            m_status = GetControllerAt(0);
            m_skillLevelUpStatus = GetControllerAt(1);
            // Children 0 to 8 each require the cast type given. If an element is inserted or
            // removed in the package, every field after that point shifts, and the first cast that
            // no longer matches throws.
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_gradeBackground = (GImage)GetChildAt(2);
            m_gradeNode = (GComponent)GetChildAt(3);
            m_levelShowBackground = (GImage)GetChildAt(4);
            m_levelLabel = (GTextField)GetChildAt(5);
            // m_itemMask and m_selectIcon are both GImages at 6 and 7. Reordering them would pass
            // both casts silently and bind each field to the other image.
            m_itemMask = (GImage)GetChildAt(6);
            m_selectIcon = (GImage)GetChildAt(7);
            m_skillUpgradeLevelLabel = (GTextField)GetChildAt(8);
        }
    }
}
