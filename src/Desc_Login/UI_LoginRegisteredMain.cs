/*
 * Wraps LoginRegisteredMain, whose first child is a RegisteredNode. That child's class must be
 * registered before creation so the cast in ConstructFromXML succeeds.
 */
namespace Desc_Login
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_LoginRegisteredMain : GComponent
	{
		public UI_RegisteredNode m_registeredNode;
		public const string URL = "ui://qws65bnepx480";

		public static UI_LoginRegisteredMain CreateInstance()
		{
			return (UI_LoginRegisteredMain)UIPackage.CreateObject("Desc_Login", "LoginRegisteredMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_registeredNode = (UI_RegisteredNode)GetChildAt(0);
		}
	}
}
