/*
 * Binds the HeroMonsterTabButton, used for both the hero and monster tabs and the upgrade tabs, to
 * four controllers (selected, can-upgrade, status, has-new) and five children: background loader,
 * upgrade image, title, count text and a new-marker component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterTabButton : GButton
	{
		public Controller m_selected;
		public Controller m_canUpgrade;
		public Controller m_status;
		public Controller m_hadNew;
		public GLoader m_background;
		public GImage m_upgradeIcon;
		public GTextField m_title;
		public GTextField m_countText;
		public GComponent m_newIcon;

		public const string URL = "ui://xwtc9pn8w8hj2s";

		public static UI_HeroMonsterTabButton CreateInstance()
		{
			return (UI_HeroMonsterTabButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterTabButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Four controllers read by index 0 to 3; their order in the layout decides which field
			// gets which.
			m_selected = GetControllerAt(0);
			m_canUpgrade = GetControllerAt(1);
			m_status = GetControllerAt(2);
			m_hadNew = GetControllerAt(3);
			m_background = (GLoader)GetChildAt(0);
			m_upgradeIcon = (GImage)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_countText = (GTextField)GetChildAt(3);
			m_newIcon = (GComponent)GetChildAt(4);
		}
	}
}
