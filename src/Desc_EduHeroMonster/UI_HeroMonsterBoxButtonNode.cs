/*
 * Binds the HeroMonsterBoxButtonNode, a button whose only bound child is an icon loader at index
 * 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterBoxButtonNode : GButton
	{
		public GLoader m_icon;

		public const string URL = "ui://xwtc9pn8hqvt4i";

		public static UI_HeroMonsterBoxButtonNode CreateInstance()
		{
			return (UI_HeroMonsterBoxButtonNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterBoxButtonNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// A GLoader, so its picture is set through its url at runtime, not fixed in the
			// layout.
			m_icon = (GLoader)GetChildAt(0);
		}
	}
}
