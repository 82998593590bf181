/*
 * Binds the HeroMonsterUpgradeButton to its can-upgrade controller and three children: background
 * image, text and icon image, taken by position after the base class has built them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterUpgradeButton : GButton
	{
		public Controller m_canUpgrade;
		public GImage m_background;
		public GTextField m_text;
		public GImage m_icon;

		public const string URL = "ui://xwtc9pn8w8hj2x";

		public static UI_HeroMonsterUpgradeButton CreateInstance()
		{
			return (UI_HeroMonsterUpgradeButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterUpgradeButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The only controller, at index 0.
			m_canUpgrade = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_text = (GTextField)GetChildAt(1);
			m_icon = (GImage)GetChildAt(2);
		}
	}
}
