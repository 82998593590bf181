/*
 * Typed wrapper for the GoButton. The base GButton setup runs first. Then the first controller is
 * bound as m_button, four images from children 0 to 3, and the title text at child 4.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_GoButton : GButton
	{
		public Controller m_button;
		public GImage m_n10;
		public GImage m_n11;
		public GImage m_n12;
		public GImage m_n13;
		public GTextField m_title;
		public const string URL = "ui://2xo4bx3oen4sm";

		public static UI_GoButton CreateInstance()
		{
			return (UI_GoButton)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "GoButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_button = GetControllerAt(0);
			m_n10 = (GImage)GetChildAt(0);
			m_n11 = (GImage)GetChildAt(1);
			m_n12 = (GImage)GetChildAt(2);
			m_n13 = (GImage)GetChildAt(3);
			m_title = (GTextField)GetChildAt(4);
		}
	}
}
