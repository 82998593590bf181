/*
 * Same layout as OpenCGSaNode under its own package item: one GGraph child at index 0, bound to
 * m_saNode in ConstructFromXML.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_SmokeSaNode : GComponent
	{
		public GGraph m_saNode;
		public const string URL = "ui://953ej2jwn2fwfb";

		public static UI_SmokeSaNode CreateInstance()
		{
			return (UI_SmokeSaNode)UIPackage.CreateObject("Desc_OpenCG", "SmokeSaNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_saNode = (GGraph)GetChildAt(0);
		}
	}
}
