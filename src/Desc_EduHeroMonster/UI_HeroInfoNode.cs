/*
 * Wraps the HeroInfoNode item: two controllers, m_status and m_rarity, and eight children,
 * including icons, title and level texts, a grade node and two upgrade info nodes.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroInfoNode : GComponent
	{
		public Controller m_status;
		public Controller m_rarity;
		public GImage m_background;
		public GLoader m_rarityIcon;
		public GLoader m_icon;
		public GTextField m_titleText;
		public GComponent m_gradeNode;
		public GTextField m_levelText;
		public UI_HeroInfoUpgradeLevelNode m_infoNode;
		public UI_HeroInfoUpgradeNode m_upgradeInfoNode;
		public const string URL = "ui://xwtc9pn8eute2";

		public static UI_HeroInfoNode CreateInstance()
		{
			return (UI_HeroInfoNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			// Controller indexes follow the item's own controller list, so reordering controllers
			// in the package swaps what these two fields control.
			m_rarity = GetControllerAt(1);
			m_background = (GImage)GetChildAt(0);
			m_rarityIcon = (GLoader)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
			m_titleText = (GTextField)GetChildAt(3);
			// m_gradeNode is cast only to GComponent, so any component may occupy index 4.
			m_gradeNode = (GComponent)GetChildAt(4);
			m_levelText = (GTextField)GetChildAt(5);
			m_infoNode = (UI_HeroInfoUpgradeLevelNode)GetChildAt(6);
			m_upgradeInfoNode = (UI_HeroInfoUpgradeNode)GetChildAt(7);
		}
	}
}
