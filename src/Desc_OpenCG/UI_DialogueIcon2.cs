/*
 * Same shape as DialogueIcon but bound to its own package item. ConstructFromXML binds the single
 * image at child index 0 to m_n4.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_DialogueIcon2 : GComponent
	{
		public GImage m_n4;
		public const string URL = "ui://953ej2jwf2y0f6";

		public static UI_DialogueIcon2 CreateInstance()
		{
			return (UI_DialogueIcon2)UIPackage.CreateObject("Desc_OpenCG", "DialogueIcon2");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n4 = (GImage)GetChildAt(0);
		}
	}
}
