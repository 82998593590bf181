using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	/// <summary>
	/// Progress bar for the main hero exp value.
	/// </summary>
	public class UI_HeroExpProgressBar : GProgressBar
	{
		public GGraph m_n1;
		public UI_HeroExpBarImage m_bar;
		public const string URL = "ui://xwtc9pn8euted";

		public static UI_HeroExpProgressBar CreateInstance()
		{
			return (UI_HeroExpProgressBar)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroExpProgressBar");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 is a graph and child 1 the bar image, which must be built as
			// UI_HeroExpBarImage.
			m_n1 = (GGraph)GetChildAt(0);
			m_bar = (UI_HeroExpBarImage)GetChildAt(1);
		}
	}
}
