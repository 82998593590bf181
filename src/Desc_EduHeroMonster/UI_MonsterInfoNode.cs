/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// UI_MonsterUpgradeMain holds this node at child 2. It wraps two nested typed nodes,
    /// UI_MonsterInfoUpgradeLevelNode and UI_MonsterInfoUpgradeNode, plus one controller and five
    /// plainer children.
    /// </summary>
    public class UI_MonsterInfoNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_titleText;
        public GComponent m_gradeNode;
        public GTextField m_levelText;
        public UI_MonsterInfoUpgradeLevelNode m_infoNode;
        public UI_MonsterInfoUpgradeNode m_upgradeInfoNode;
		public const string URL = "ui://xwtc9pn8rwqe1r";

		public static UI_MonsterInfoNode CreateInstance()
		{
			return (UI_MonsterInfoNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // The controller comes from the component's controller list, whose index 0 is
            // unrelated to child index 0 on the next line.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_titleText = (GTextField)GetChildAt(2);
            m_gradeNode = (GComponent)GetChildAt(3);
            m_levelText = (GTextField)GetChildAt(4);
            // Children 5 and 6 must be instances of the two typed node classes. If either is a
            // plain GComponent the cast throws, and no later field is assigned.
            m_infoNode = (UI_MonsterInfoUpgradeLevelNode)GetChildAt(5);
            m_upgradeInfoNode = (UI_MonsterInfoUpgradeNode)GetChildAt(6);
        }
    }
}
