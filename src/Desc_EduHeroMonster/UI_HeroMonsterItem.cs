/*
 * Binds the HeroMonsterItem component, the filled card of a hero or monster, to a background
 * controller and twelve children: loaders for background, icon, piece and rarity, a grade
 * sub-component, level and piece texts, an attribute list component and two typed buttons.
 * UI_HeroMonsterItemNode holds one as its normal node.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterItem : GComponent
	{
		public Controller m_bgStatus;
		public GLoader m_background;
		public GLoader m_icon;
		public GComponent m_gradeNode;
		public GTextField m_levelText;
		public GLoader m_contentBackground;
		public GImage m_heroPieceBackground;
		public GLoader m_heroPiece;
		public GTextField m_heroPieceText;
		public GComponent m_attributeInfoListNode;
		public UI_HeroMonsterUpgradeButton m_upgradeButton;
		public UI_HeroMonsterMultifunctionButton m_multifunctionButton;
		public GLoader m_rarityIcon;

		public const string URL = "ui://xwtc9pn8bltr44";

		public static UI_HeroMonsterItem CreateInstance()
		{
			return (UI_HeroMonsterItem)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterItem");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// A single controller, read before the children; its index is counted apart from child
			// indexes.
			m_bgStatus = GetControllerAt(0);
			m_background = (GLoader)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_gradeNode = (GComponent)GetChildAt(2);
			m_levelText = (GTextField)GetChildAt(3);
			m_contentBackground = (GLoader)GetChildAt(4);
			m_heroPieceBackground = (GImage)GetChildAt(5);
			m_heroPiece = (GLoader)GetChildAt(6);
			m_heroPieceText = (GTextField)GetChildAt(7);
			m_attributeInfoListNode = (GComponent)GetChildAt(8);
			// Children 9 and 10 must be created as UI_HeroMonsterUpgradeButton and
			// UI_HeroMonsterMultifunctionButton, or these casts throw.
			m_upgradeButton = (UI_HeroMonsterUpgradeButton)GetChildAt(9);
			m_multifunctionButton = (UI_HeroMonsterMultifunctionButton)GetChildAt(10);
			m_rarityIcon = (GLoader)GetChildAt(11);
		}
	}
}
