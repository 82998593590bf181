/*
 * Binds the HeroMonsterMultifunctionButton to three controllers (background colour, team number,
 * text colour) and four children: background and team-number loaders, a selected image and a text.
 * Controllers and children use separate indexes.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterMultifunctionButton : GButton
	{
		public Controller m_bgColor;
		public Controller m_teamNumber;
		public Controller m_TextColor;
		public GLoader m_background;
		public GLoader m_teamNumberIcon;
		public GImage m_selected;
		public GTextField m_text;

		public const string URL = "ui://xwtc9pn8w8hj2y";

		public static UI_HeroMonsterMultifunctionButton CreateInstance()
		{
			return (UI_HeroMonsterMultifunctionButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterMultifunctionButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller order here must match the layout: 0 background colour, 1 team number, 2
			// text colour.
			m_bgColor = GetControllerAt(0);
			m_teamNumber = GetControllerAt(1);
			m_TextColor = GetControllerAt(2);
			m_background = (GLoader)GetChildAt(0);
			m_teamNumberIcon = (GLoader)GetChildAt(1);
			m_selected = (GImage)GetChildAt(2);
			m_text = (GTextField)GetChildAt(3);
		}
	}
}
