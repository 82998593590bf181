/*
 * Binds the top-level HeroMonsterComponent: a background, the team bar (UI_HeroMonsterTopUI), the
 * main list panel (UI_HeroMonsterMain) and a close button. Nested parts are built with their own
 * bindings when the parent's children are created.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterComponent : GComponent
	{
		public GImage m_background1;
		public UI_HeroMonsterTopUI m_topUI;
		public UI_HeroMonsterMain m_heroMainNode;
		public GButton m_closeButton;

		public const string URL = "ui://xwtc9pn8w8hj2m";

		public static UI_HeroMonsterComponent CreateInstance()
		{
			return (UI_HeroMonsterComponent)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterComponent");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			// Children 1 and 2 must be created as their typed classes for these casts to succeed.
			m_topUI = (UI_HeroMonsterTopUI)GetChildAt(1);
			m_heroMainNode = (UI_HeroMonsterMain)GetChildAt(2);
			m_closeButton = (GButton)GetChildAt(3);
		}
	}
}
