using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	/// <summary>
	/// Binds the HeroMonsterTabNode, which holds two UI_HeroMonsterTabButton instances with a
	/// background image between them at child 1.
	/// </summary>
	public class UI_HeroMonsterTabNode : GComponent
	{
		public UI_HeroMonsterTabButton m_upgradeLevelTabButton;
		public GImage m_background2;
		public UI_HeroMonsterTabButton m_upgradeTabButton;

		public const string URL = "ui://xwtc9pn8pn9h3c";

		public static UI_HeroMonsterTabNode CreateInstance()
		{
			return (UI_HeroMonsterTabNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterTabNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Both tab buttons must be created as UI_HeroMonsterTabButton for these casts to
			// succeed.
			m_upgradeLevelTabButton = (UI_HeroMonsterTabButton)GetChildAt(0);
			m_background2 = (GImage)GetChildAt(1);
			m_upgradeTabButton = (UI_HeroMonsterTabButton)GetChildAt(2);
		}
	}
}
