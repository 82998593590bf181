/*
 * Wraps OpenCGSaNode. ConstructFromXML binds its single GGraph child at index 0 to m_saNode once
 * the base setup has run.
 */
namespace Desc_OpenCG
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_OpenCGSaNode : GComponent
	{
		public GGraph m_saNode;
		public const string URL = "ui://953ej2jwn2fwfc";

		public static UI_OpenCGSaNode CreateInstance()
		{
			return (UI_OpenCGSaNode)UIPackage.CreateObject("Desc_OpenCG", "OpenCGSaNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_saNode = (GGraph)GetChildAt(0);
		}
	}
}
