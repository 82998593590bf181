/*
 * Wraps the CancelButton item as a GButton with a background image and a title text field at
 * indexes 0 and 1; CreateInstance loads it by item name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_CancelButton : GButton
	{
		public GImage m_background;
		public GTextField m_title;
		public const string URL = "ui://xwtc9pn8ft3e46";

		public static UI_CancelButton CreateInstance()
		{
			return (UI_CancelButton)UIPackage.CreateObject("Desc_EduHeroMonster", "CancelButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
