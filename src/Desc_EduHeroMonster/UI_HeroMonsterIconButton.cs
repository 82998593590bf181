/*
 * Binds the HeroMonsterIconButton, used for each hero and monster slot of a team, to three
 * controllers (status, selection, title status) and six children: ban, empty and add images, a
 * title, an icon component and a selected image.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterIconButton : GButton
	{
		public Controller m_status;
		public Controller m_selected;
		public Controller m_titleStatus;
		public GImage m_banIcon;
		public GImage m_nullIcon;
		public GImage m_addIcon;
		public GTextField m_titleLabel;
		public GComponent m_iconNode;
		public GImage m_selectedIcon;

		public const string URL = "ui://xwtc9pn8w8hj2n";

		public static UI_HeroMonsterIconButton CreateInstance()
		{
			return (UI_HeroMonsterIconButton)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterIconButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// These three controllers are read by index 0 to 2, in the order the layout declares
			// them.
			m_status = GetControllerAt(0);
			m_selected = GetControllerAt(1);
			m_titleStatus = GetControllerAt(2);
			m_banIcon = (GImage)GetChildAt(0);
			m_nullIcon = (GImage)GetChildAt(1);
			m_addIcon = (GImage)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
			// A plain GComponent, so any content inside it is reached through its own children,
			// not through fields here.
			m_iconNode = (GComponent)GetChildAt(4);
			m_selectedIcon = (GImage)GetChildAt(5);
		}
	}
}
