/*
 * Binds the HeroMonsterBoxNode component to two controllers and seventeen children: backgrounds,
 * labels, a nested box button, a plain button, two grade sub-components, rarity icons and two
 * groups. ConstructFromXML reads controllers and children by separate indexes after the base class
 * has built them. UI_HeroMonsterItemNode holds one of these as its box child.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterBoxNode : GComponent
	{
		public Controller m_status;
		public Controller m_infoStatus;
		public GLoader m_background;
		public GLoader m_contentBackground;
		public GTextField m_titleLabel;
		public GImage m_effect;
		public UI_HeroMonsterBoxButtonNode m_iconNode;
		public GButton m_button;
		public GTextField m_countLabel;
		public GTextField m_tipsLabel;
		public GComponent m_gradeNode1;
		public GComponent m_gradeNode2;
		public GGroup m_guideNode;
		public GImage m_waveIcon;
		public GLoader m_rarityIcon1;
		public GImage m_waveIcon1;
		public GLoader m_rarityIcon2;
		public GTextField m_rarityText;
		public GGroup m_rarityNode;

		public const string URL = "ui://xwtc9pn8bltr43";

		public static UI_HeroMonsterBoxNode CreateInstance()
		{
			return (UI_HeroMonsterBoxNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterBoxNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The status and info-status controllers are the first two controllers in the layout;
			// swapping them in the XML would swap these fields without any error.
			m_status = GetControllerAt(0);
			m_infoStatus = GetControllerAt(1);
			m_background = (GLoader)GetChildAt(0);
			m_contentBackground = (GLoader)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_effect = (GImage)GetChildAt(3);
			// Child 4 must be created as UI_HeroMonsterBoxButtonNode; otherwise this cast throws.
			m_iconNode = (UI_HeroMonsterBoxButtonNode)GetChildAt(4);
			m_button = (GButton)GetChildAt(5);
			m_countLabel = (GTextField)GetChildAt(6);
			m_tipsLabel = (GTextField)GetChildAt(7);
			m_gradeNode1 = (GComponent)GetChildAt(8);
			m_gradeNode2 = (GComponent)GetChildAt(9);
			// Groups count as children in the list, so indexes 10 and 16 are groups and every
			// later child index depends on them.
			m_guideNode = (GGroup)GetChildAt(10);
			m_waveIcon = (GImage)GetChildAt(11);
			m_rarityIcon1 = (GLoader)GetChildAt(12);
			m_waveIcon1 = (GImage)GetChildAt(13);
			m_rarityIcon2 = (GLoader)GetChildAt(14);
			m_rarityText = (GTextField)GetChildAt(15);
			m_rarityNode = (GGroup)GetChildAt(16);
		}
	}
}
