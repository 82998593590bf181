/*
 * Wraps the HeroExpBarImage item, a component holding one image m_bar; UI_HeroExpProgressBar
 * embeds it as its own m_bar child.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroExpBarImage : GComponent
	{
		public GImage m_bar;
		public const string URL = "ui://xwtc9pn8eutee";

		public static UI_HeroExpBarImage CreateInstance()
		{
			return (UI_HeroExpBarImage)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpBarImage");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_bar = (GImage)GetChildAt(0);
		}
	}
}
