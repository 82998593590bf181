/*
 * Binds the HeroMonsterTopUI bar to a background, two divider lines and three
 * UI_HeroMonsterTeamComponent entries at children 3 to 5. UI_HeroMonsterComponent holds this bar
 * as its second child.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterTopUI : GComponent
	{
		public GImage m_background;
		public GImage m_line1;
		public GImage m_line2;
		public UI_HeroMonsterTeamComponent m_teamNode1;
		public UI_HeroMonsterTeamComponent m_teamNode2;
		public UI_HeroMonsterTeamComponent m_teamNode3;

		public const string URL = "ui://xwtc9pn8w8hj2q";

		public static UI_HeroMonsterTopUI CreateInstance()
		{
			return (UI_HeroMonsterTopUI)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterTopUI");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_line1 = (GImage)GetChildAt(1);
			m_line2 = (GImage)GetChildAt(2);
			// Each team entry must be created as UI_HeroMonsterTeamComponent, or the cast throws.
			m_teamNode1 = (UI_HeroMonsterTeamComponent)GetChildAt(3);
			m_teamNode2 = (UI_HeroMonsterTeamComponent)GetChildAt(4);
			m_teamNode3 = (UI_HeroMonsterTeamComponent)GetChildAt(5);
		}
	}
}
