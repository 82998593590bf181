/*
 * Wraps the HeroExpGrowthBarImage item with one image child, m_bar; UI_HeroExpGrowthProgressBar
 * holds an instance of it at child index 1.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroExpGrowthBarImage : GComponent
	{
		public GImage m_bar;
		public const string URL = "ui://xwtc9pn8euteb";

		public static UI_HeroExpGrowthBarImage CreateInstance()
		{
			return (UI_HeroExpGrowthBarImage)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpGrowthBarImage");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_bar = (GImage)GetChildAt(0);
		}
	}
}
