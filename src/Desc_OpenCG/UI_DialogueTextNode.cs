/*
 * Typed wrapper for a dialogue text box. ConstructFromXML binds an image at child 0 and
 * m_textLabel at child 1, and both stay null until that call.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_DialogueTextNode : GComponent
	{
		public GImage m_n3;
		public GTextField m_textLabel;
		public const string URL = "ui://953ej2jwf2y0f4";

		public static UI_DialogueTextNode CreateInstance()
		{
			return (UI_DialogueTextNode)UIPackage.CreateObject("Desc_OpenCG", "DialogueTextNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n3 = (GImage)GetChildAt(0);
			m_textLabel = (GTextField)GetChildAt(1);
		}
	}
}
