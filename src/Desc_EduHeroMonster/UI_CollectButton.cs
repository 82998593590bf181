/*
 * Wraps the CollectButton item as a GButton caching four images, m_n1 to m_n4, and a title; the
 * casts require the images at indexes 0 to 3 and the text at 4.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_CollectButton : GButton
	{
		public GImage m_n1;
		public GImage m_n2;
		public GImage m_n3;
		public GImage m_n4;
		public GTextField m_title;
		public const string URL = "ui://xwtc9pn8n95j3p";

		public static UI_CollectButton CreateInstance()
		{
			return (UI_CollectButton)UIPackage.CreateObject("Desc_EduHeroMonster", "CollectButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n1 = (GImage)GetChildAt(0);
			m_n2 = (GImage)GetChildAt(1);
			m_n3 = (GImage)GetChildAt(2);
			m_n4 = (GImage)GetChildAt(3);
			m_title = (GTextField)GetChildAt(4);
		}
	}
}
