/*
 * Binds the HeroMonsterAddButton, a button with a background, an add image and a title text, to
 * fields filled by child position in ConstructFromXML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterAddButton : GButton
	{
		public GImage m_bg1;
		public GImage m_add1;
		public GTextField m_titleText;

		public const string URL = "ui://xwtc9pn8w8hj30";

		public static UI_HeroMonsterAddButton CreateInstance()
		{
			return (UI_HeroMonsterAddButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterAddButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Fields keep their current values if the XML layout changes; only the order of
			// children ties them to their objects.
			m_bg1 = (GImage)GetChildAt(0);
			m_add1 = (GImage)GetChildAt(1);
			m_titleText = (GTextField)GetChildAt(2);
		}
	}
}
