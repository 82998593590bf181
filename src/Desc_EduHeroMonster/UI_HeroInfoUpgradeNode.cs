/*
 * Binds the HeroInfoUpgradeNode component to typed fields: one controller, two backgrounds, two
 * grade sub-components, an arrow text, an attribute list and a grade text. ConstructFromXML fills
 * them by position after the base class has built the children from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroInfoUpgradeNode : GComponent
	{
		public Controller m_status;
		public GImage m_background1;
		public GImage m_background;
		public GComponent m_curGradeNode;
		public GTextField m_growthArrow;
		public GComponent m_nextGradeNode;
		public GList m_attributeListNode;
		public GTextField m_gradeText;

		public const string URL = "ui://xwtc9pn8eutei";

		public static UI_HeroInfoUpgradeNode CreateInstance()
		{
			return (UI_HeroInfoUpgradeNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroInfoUpgradeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are numbered apart from children, so controller 0 and child 0 are
			// different objects.
			m_status = GetControllerAt(0);
			m_background1 = (GImage)GetChildAt(0);
			m_background = (GImage)GetChildAt(1);
			m_curGradeNode = (GComponent)GetChildAt(2);
			m_growthArrow = (GTextField)GetChildAt(3);
			m_nextGradeNode = (GComponent)GetChildAt(4);
			m_attributeListNode = (GList)GetChildAt(5);
			m_gradeText = (GTextField)GetChildAt(6);
		}
	}
}
