/*
 * Binds the HeroMonsterItemNode, one entry of the hero and monster list. It holds a status
 * controller and three typed alternatives for a slot (a filled card, an add button and a box
 * node), plus slot images, a new label, an info button and the fosterage parts. ConstructFromXML
 * fills them by position.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterItemNode : GComponent
	{
		public Controller m_status;
		public UI_HeroMonsterItem m_normalNode;
		public UI_HeroMonsterAddButton m_addMonster;
		public GImage m_slotBackground;
		public GImage m_slotIcon;
		public UI_HeroMonsterBoxNode m_boxNode;
		public GComponent m_newLabel;
		public GButton m_infoButton;
		public GComponent m_fosterageNode;
		public GTextField m_fosterageLabel;
		public GGroup m_fosterageGround;

		public const string URL = "ui://xwtc9pn8w8hj2u";

		public static UI_HeroMonsterItemNode CreateInstance()
		{
			return (UI_HeroMonsterItemNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			// Children 0, 1 and 4 need their typed classes; the rest are plain FairyGUI types.
			m_normalNode = (UI_HeroMonsterItem)GetChildAt(0);
			m_addMonster = (UI_HeroMonsterAddButton)GetChildAt(1);
			m_slotBackground = (GImage)GetChildAt(2);
			m_slotIcon = (GImage)GetChildAt(3);
			m_boxNode = (UI_HeroMonsterBoxNode)GetChildAt(4);
			m_newLabel = (GComponent)GetChildAt(5);
			m_infoButton = (GButton)GetChildAt(6);
			m_fosterageNode = (GComponent)GetChildAt(7);
			m_fosterageLabel = (GTextField)GetChildAt(8);
			m_fosterageGround = (GGroup)GetChildAt(9);
		}
	}
}
