/*
 * A second dialogue text layout with the same child order as DialogueTextNode, image then
 * m_textLabel. It is a separate package item, so changing one layout's order does not change the
 * other's binding.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_DialogueTextNode1 : GComponent
	{
		public GImage m_n3;
		public GTextField m_textLabel;
		public const string URL = "ui://953ej2jwt6cvfa";

		public static UI_DialogueTextNode1 CreateInstance()
		{
			return (UI_DialogueTextNode1)UIPackage.CreateObject("Desc_OpenCG", "DialogueTextNode1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n3 = (GImage)GetChildAt(0);
			m_textLabel = (GTextField)GetChildAt(1);
		}
	}
}
