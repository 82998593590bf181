/*
 * Binds the HeroMonsterBackgroundNode component's two images, the main background and the top
 * background, to fields filled by position once the children exist.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_EduHeroMonster
{
	public class UI_HeroMonsterBackgroundNode : GComponent
	{
		public GImage m_background;
		public GImage m_topBackground;

		public const string URL = "ui://xwtc9pn8w8hj2r";

		public static UI_HeroMonsterBackgroundNode CreateInstance()
		{
			return (UI_HeroMonsterBackgroundNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroMonsterBackgroundNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_topBackground = (GImage)GetChildAt(1);
		}
	}
}
