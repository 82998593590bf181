/*
 * Wraps the HeroExpGrowthProgressBar item as a GProgressBar: a graph at index 0, with a
 * UI_HeroExpGrowthBarImage at index 1 drawn above it by child order.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroExpGrowthProgressBar : GProgressBar
	{
		public GGraph m_n1;
		public UI_HeroExpGrowthBarImage m_bar;
		public const string URL = "ui://xwtc9pn8eutea";

		public static UI_HeroExpGrowthProgressBar CreateInstance()
		{
			return (UI_HeroExpGrowthProgressBar)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpGrowthProgressBar");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n1 = (GGraph)GetChildAt(0);
			m_bar = (UI_HeroExpGrowthBarImage)GetChildAt(1);
		}
	}
}
