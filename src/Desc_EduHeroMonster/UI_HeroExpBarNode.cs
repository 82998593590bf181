/*
 * Wraps the HeroExpBarNode item, layering by child order a background, m_growthBar, m_expBar and,
 * on top, m_expLabel; both bar casts rely on the binder having registered those bars' URLs.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroExpBarNode : GComponent
	{
		public GImage m_background;
		public UI_HeroExpGrowthProgressBar m_growthBar;
		public UI_HeroExpProgressBar m_expBar;
		public GTextField m_expLabel;
		public const string URL = "ui://xwtc9pn8eute8";

		public static UI_HeroExpBarNode CreateInstance()
		{
			return (UI_HeroExpBarNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpBarNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_growthBar = (UI_HeroExpGrowthProgressBar)GetChildAt(1);
			m_expBar = (UI_HeroExpProgressBar)GetChildAt(2);
			m_expLabel = (GTextField)GetChildAt(3);
		}
	}
}
