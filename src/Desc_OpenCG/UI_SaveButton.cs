/*
 * Typed wrapper for the SaveButton. The base GButton setup runs first, then two images and a text
 * field are bound from child indices 0, 1 and 2.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_SaveButton : GButton
	{
		public GImage m_n13;
		public GImage m_n14;
		public GTextField m_n15;
		public const string URL = "ui://953ej2jwf2y0f7";

		public static UI_SaveButton CreateInstance()
		{
			return (UI_SaveButton)UIPackage.CreateObject("Desc_OpenCG", "SaveButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n13 = (GImage)GetChildAt(0);
			m_n14 = (GImage)GetChildAt(1);
			m_n15 = (GTextField)GetChildAt(2);
		}
	}
}
