/*
 * Typed wrapper for the DialogueIcon component. Its only bound child is the image at index 0,
 * which is set once ConstructFromXML has run.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_DialogueIcon : GComponent
	{
		public GImage m_n4;
		public const string URL = "ui://953ej2jwf2y0f5";

		public static UI_DialogueIcon CreateInstance()
		{
			return (UI_DialogueIcon)UIPackage.CreateObject("Desc_OpenCG", "DialogueIcon");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n4 = (GImage)GetChildAt(0);
		}
	}
}
