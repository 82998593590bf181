/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds one controller and seven children, indices 0 to 6, of the node UI_MonsterInfoNode
    /// holds as m_upgradeInfoNode.
    /// </summary>
    public class UI_MonsterInfoUpgradeNode : GComponent
    {
        public Controller m_status;
        public GImage m_background1;
        public GImage m_background;
        public GTextField m_gradeText;
        public GComponent m_curGradeNode;
        public GComponent m_nextGradeNode;
        public GList m_attributeListNode;
        public GTextField m_growthArrow;
		public const string URL = "ui://xwtc9pn8rwqe1w";

		public static UI_MonsterInfoUpgradeNode CreateInstance()
		{
			return (UI_MonsterInfoUpgradeNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterInfoUpgradeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Controller 0 is looked up separately from the children, so its index does not
            // collide with child 0.
            m_status = GetControllerAt(0);
            // m_background1 comes before m_background here, the reverse of
            // UI_MonsterInfoUpgradeLevelNode's order. Field names alone do not give positions;
            // only the index in each call does.
            m_background1 = (GImage)GetChildAt(0);
            m_background = (GImage)GetChildAt(1);
            m_gradeText = (GTextField)GetChildAt(2);
            // The two grade nodes at 3 and 4 share the plain GComponent type. Swapping them in the
            // package would not make either cast throw, so a mix-up would go unnoticed at runtime.
            m_curGradeNode = (GComponent)GetChildAt(3);
            m_nextGradeNode = (GComponent)GetChildAt(4);
            m_attributeListNode = (GList)GetChildAt(5);
            m_growthArrow = (GTextField)GetChildAt(6);
        }
    }
}
