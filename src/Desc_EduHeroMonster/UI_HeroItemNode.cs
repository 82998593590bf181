/*
 * Binds the HeroItemNode button to its status controller, background, icon loader, mask and
 * selection image, looked up by position once the base class has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	/// <summary>
	/// Extends GButton, so click and selection handling come from the button base, not from this
	/// class.
	/// </summary>
	public class UI_HeroItemNode : GButton
	{
		public Controller m_status;
		public GImage m_background;
		public GLoader m_icon;
		public GImage m_itemMask;
		public GImage m_selectIcon;

		public const string URL = "ui://xwtc9pn8euteo";

		public static UI_HeroItemNode CreateInstance()
		{
			return (UI_HeroItemNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_itemMask = (GImage)GetChildAt(2);
			m_selectIcon = (GImage)GetChildAt(3);
		}
	}
}
