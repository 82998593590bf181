/*
 * Binds the HeroMonsterMain panel: two tab buttons, a background node, the list, a collect button,
 * three tip texts and their group. ConstructFromXML fills them by child position after the base
 * class has built the children, so typed children such as UI_CollectButton must already be created
 * as those classes.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterMain : GComponent
	{
		public UI_HeroMonsterTabButton m_monsterTabButton;
		public UI_HeroMonsterBackgroundNode m_background;
		public UI_HeroMonsterTabButton m_heroTabButton;
		public GList m_listNode;
		public UI_CollectButton m_collectButton;
		public GTextField m_tipsText1;
		public GTextField m_tipsText2;
		public GTextField m_tipsText3;
		public GGroup m_tipsGround;

		public const string URL = "ui://xwtc9pn8iq6153";

		public static UI_HeroMonsterMain CreateInstance()
		{
			return (UI_HeroMonsterMain)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Both tab buttons share the UI_HeroMonsterTabButton type but sit at children 0 and 2,
			// with the background between them.
			m_monsterTabButton = (UI_HeroMonsterTabButton)GetChildAt(0);
			m_background = (UI_HeroMonsterBackgroundNode)GetChildAt(1);
			m_heroTabButton = (UI_HeroMonsterTabButton)GetChildAt(2);
			m_listNode = (GList)GetChildAt(3);
			m_collectButton = (UI_CollectButton)GetChildAt(4);
			m_tipsText1 = (GTextField)GetChildAt(5);
			m_tipsText2 = (GTextField)GetChildAt(6);
			m_tipsText3 = (GTextField)GetChildAt(7);
			// The group is child 8, after the three tip texts it surrounds.
			m_tipsGround = (GGroup)GetChildAt(8);
		}
	}
}
