/*
 * Binds the HeroMonsterTeamComponent, one team entry of the top bar, to a team-number controller,
 * a team icon loader and two UI_HeroMonsterIconButton slots, one for a hero and one for a monster.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterTeamComponent : GComponent
	{
		public Controller m_teamNumber;
		public GLoader m_teamIcon;
		public UI_HeroMonsterIconButton m_heroNode;
		public UI_HeroMonsterIconButton m_monsterNode;

		public const string URL = "ui://xwtc9pn8w8hj2o";

		public static UI_HeroMonsterTeamComponent CreateInstance()
		{
			return (UI_HeroMonsterTeamComponent)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterTeamComponent");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_teamNumber = GetControllerAt(0);
			m_teamIcon = (GLoader)GetChildAt(0);
			// Both slots share one class; only their positions, 1 and 2, tell hero from monster.
			m_heroNode = (UI_HeroMonsterIconButton)GetChildAt(1);
			m_monsterNode = (UI_HeroMonsterIconButton)GetChildAt(2);
		}
	}
}
