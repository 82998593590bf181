/*
 * Typed wrapper for the IgnoreButton. After the base GButton setup, ConstructFromXML binds two
 * images and a text field from child indices 0 to 2.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_IgnoreButton : GButton
	{
		public GImage m_n16;
		public GImage m_n17;
		public GTextField m_n18;
		public const string URL = "ui://953ej2jwf2y0f8";

		public static UI_IgnoreButton CreateInstance()
		{
			return (UI_IgnoreButton)UIPackage.CreateObject("Desc_OpenCG", "IgnoreButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n16 = (GImage)GetChildAt(0);
			m_n17 = (GImage)GetChildAt(1);
			m_n18 = (GTextField)GetChildAt(2);
		}
	}
}
