/*
 * Wraps the HeroExpListNode item: a status controller, an item list, two tip texts with their
 * group, m_maxBackground and m_maxTipsText with their group, and an upgrade button.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroExpListNode : GComponent
	{
		public Controller m_status;
		public GList m_itemListNode;
		public GTextField m_tipsText1;
		public GTextField m_tipsText2;
		public GGroup m_tipsGround;
		public GImage m_maxBackground;
		public GTextField m_maxTipsText;
		public GGroup m_maxTipsGround;
		public UI_HeroMonsterResourceButton m_upgradeButton;
		public const string URL = "ui://xwtc9pn8w8hj37";

		public static UI_HeroExpListNode CreateInstance()
		{
			return (UI_HeroExpListNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_itemListNode = (GList)GetChildAt(0);
			m_tipsText1 = (GTextField)GetChildAt(1);
			m_tipsText2 = (GTextField)GetChildAt(2);
			// Groups hold child indexes of their own, so adding or removing any child shifts every
			// later index and breaks these casts.
			m_tipsGround = (GGroup)GetChildAt(3);
			m_maxBackground = (GImage)GetChildAt(4);
			m_maxTipsText = (GTextField)GetChildAt(5);
			m_maxTipsGround = (GGroup)GetChildAt(6);
			// This cast needs child 7 to be built as UI_HeroMonsterResourceButton or a subclass.
			m_upgradeButton = (UI_HeroMonsterResourceButton)GetChildAt(7);
		}
	}
}
