/*
 * Binds the HeroUnlockNode component to a background, lock text, hero piece texts and icon, a tips
 * text and an unlock button. ConstructFromXML fills these seven fields from children 0 to 6 once
 * the base class has built them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroUnlockNode : GComponent
	{
		public GImage m_background1;
		public GTextField m_lockText;
		public GTextField m_heroPieceText;
		public GLoader m_heroPieceIcon;
		public GTextField m_heroPieceCountText;
		public GTextField m_heroPieceTipsText;
		public GButton m_unlockButton;

		public const string URL = "ui://xwtc9pn8w8hj38";

		public static UI_HeroUnlockNode CreateInstance()
		{
			return (UI_HeroUnlockNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroUnlockNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			m_lockText = (GTextField)GetChildAt(1);
			m_heroPieceText = (GTextField)GetChildAt(2);
			m_heroPieceIcon = (GLoader)GetChildAt(3);
			m_heroPieceCountText = (GTextField)GetChildAt(4);
			m_heroPieceTipsText = (GTextField)GetChildAt(5);
			// A plain GButton; click handling is attached elsewhere through this field.
			m_unlockButton = (GButton)GetChildAt(6);
		}
	}
}
