/*
 * Binds the HeroInfoUpgradeLevelNode component of the Desc_EduHeroMonster package to typed fields,
 * so callers can reach its texts, images, experience bar and info button by name. CreateInstance
 * has UIPackage build the object by package and component name. FairyGUI then runs
 * ConstructFromXML, which fills each field from the child list by position. The fields stay null
 * until that step has run.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroInfoUpgradeLevelNode : GComponent
	{
		public GImage m_background;
		public GImage m_background1;
		public GTextField m_levelLabel;
		public UI_HeroExpBarNode m_heroExpBarNode;
		public GTextField m_nextLevel;
		public GImage m_fuelBackground;
		public GImage m_fuelIcon;
		public GTextField m_fuelText;
		public GImage m_attackBackground;
		public GImage m_attackIcon;
		public GTextField m_attackText;
		public GTextField m_skillNameLabel;
		public GButton m_infoButton;
		public GTextField m_coolDownLabel;
		public GImage m_cdBackground;
		public GImage m_coolDownIcon;
		public GTextField m_coolDownTimeLabel;
		public GTextField m_descLabel;

		/// <summary>
		/// Resource address of this component inside the package; the same component is also
		/// reachable by the package and component names used below.
		/// </summary>
		public const string URL = "ui://xwtc9pn8eute5";

		public static UI_HeroInfoUpgradeLevelNode CreateInstance()
		{
			return (UI_HeroInfoUpgradeLevelNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroInfoUpgradeLevelNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			// The base call must come first, because it creates the children that GetChildAt
			// reads; without it every index below would be out of range.
			base.ConstructFromXML(xml);

			// Indexes 0 to 17 follow the children's order in the component's XML; reordering that
			// layout, or changing a child's type, makes the matching cast throw.
			m_background = (GImage)GetChildAt(0);
			m_background1 = (GImage)GetChildAt(1);
			m_levelLabel = (GTextField)GetChildAt(2);
			// This cast succeeds only if child 3 was created as UI_HeroExpBarNode rather than a
			// plain GComponent.
			m_heroExpBarNode = (UI_HeroExpBarNode)GetChildAt(3);
			m_nextLevel = (GTextField)GetChildAt(4);
			m_fuelBackground = (GImage)GetChildAt(5);
			m_fuelIcon = (GImage)GetChildAt(6);
			m_fuelText = (GTextField)GetChildAt(7);
			m_attackBackground = (GImage)GetChildAt(8);
			m_attackIcon = (GImage)GetChildAt(9);
			m_attackText = (GTextField)GetChildAt(10);
			m_skillNameLabel = (GTextField)GetChildAt(11);
			m_infoButton = (GButton)GetChildAt(12);
			m_coolDownLabel = (GTextField)GetChildAt(13);
			m_cdBackground = (GImage)GetChildAt(14);
			m_coolDownIcon = (GImage)GetChildAt(15);
			m_coolDownTimeLabel = (GTextField)GetChildAt(16);
			m_descLabel = (GTextField)GetChildAt(17);
		}
	}
}
