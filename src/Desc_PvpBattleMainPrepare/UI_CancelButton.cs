/*
 * Typed wrapper for the CancelButton with four images. ConstructFromXML runs the base GButton
 * setup, then binds the first controller as m_button and the images at child indices 0 to 3.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_CancelButton : GButton
	{
		public Controller m_button;
		public GImage m_n1;
		public GImage m_n2;
		public GImage m_n3;
		public GImage m_n4;
		public const string URL = "ui://2xo4bx3ovhaab";

		public static UI_CancelButton CreateInstance()
		{
			return (UI_CancelButton)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "CancelButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_button = GetControllerAt(0);
			m_n1 = (GImage)GetChildAt(0);
			m_n2 = (GImage)GetChildAt(1);
			m_n3 = (GImage)GetChildAt(2);
			m_n4 = (GImage)GetChildAt(3);
		}
	}
}
