/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds eleven children, indices 0 to 10, and no controller. It reuses UI_HeroExpBarNode and
    /// UI_MonsterAttributeInfoNode as typed children, so changes to those classes also affect this
    /// node.
    /// </summary>
    public class UI_MonsterInfoUpgradeLevelNode : GComponent
    {
        public GImage m_infoBackgrund;
        public GImage m_background1;
        public GTextField m_levelLabel;
        public UI_HeroExpBarNode m_heroExpBarNode;
        public GTextField m_nextLevel;
        public GTextField m_skillNameLabel;
        public GButton m_infoButton;
        public GTextField m_coolDownLabel;
        public UI_MonsterAttributeInfoNode m_cdNode;
        public GList m_skillListNode;
        public GList m_attributeListNode;
		public const string URL = "ui://xwtc9pn8rwqe1u";

		public static UI_MonsterInfoUpgradeLevelNode CreateInstance()
		{
			return (UI_MonsterInfoUpgradeLevelNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterInfoUpgradeLevelNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Every later field depends on this order. Removing the GImage at 0 would shift
            // m_background1 to index 0 and leave index 10 empty, so GetChildAt(10) would fail.
            m_infoBackgrund = (GImage)GetChildAt(0);
            m_background1 = (GImage)GetChildAt(1);
            m_levelLabel = (GTextField)GetChildAt(2);
            // Index 3 must hold a UI_HeroExpBarNode; any other type there makes the cast throw.
            m_heroExpBarNode = (UI_HeroExpBarNode)GetChildAt(3);
            m_nextLevel = (GTextField)GetChildAt(4);
            m_skillNameLabel = (GTextField)GetChildAt(5);
            m_infoButton = (GButton)GetChildAt(6);
            m_coolDownLabel = (GTextField)GetChildAt(7);
            // Same class as UI_MonsterArchiveDetailMain's m_cdNode, here at index 8 instead of 9.
            m_cdNode = (UI_MonsterAttributeInfoNode)GetChildAt(8);
            // Two GLists sit side by side at 9 and 10. Each holds its own items as children, and
            // they are distinguished only by index.
            m_skillListNode = (GList)GetChildAt(9);
            m_attributeListNode = (GList)GetChildAt(10);
        }
    }
}
