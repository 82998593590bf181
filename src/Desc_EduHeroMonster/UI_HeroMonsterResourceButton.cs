using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	/// <summary>
	/// Binds the HeroMonsterResourceButton to a status controller and six children: background,
	/// title, icon loader, count label, a resource group and a second title text, each taken by
	/// position once the base class has built them.
	/// </summary>
	public class UI_HeroMonsterResourceButton : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GTextField m_title;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public GGroup m_resource;
		public GTextField m_titleText;

		public const string URL = "ui://xwtc9pn8w8hj36";

		public static UI_HeroMonsterResourceButton CreateInstance()
		{
			return (UI_HeroMonsterResourceButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterResourceButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_icon = (GLoader)GetChildAt(2);
			m_countLabel = (GTextField)GetChildAt(3);
			// The group is child 4, so the title text after it sits at index 5.
			m_resource = (GGroup)GetChildAt(4);
			m_titleText = (GTextField)GetChildAt(5);
		}
	}
}
