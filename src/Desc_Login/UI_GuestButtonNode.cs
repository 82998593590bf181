/*
 * Typed wrapper for the GuestButtonNode button. After the base button setup, ConstructFromXML
 * binds a text field at child 0 and an image at child 1.
 */
namespace Desc_Login
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;

	public class UI_GuestButtonNode : GButton
	{
		public GTextField m_n4;
		public GImage m_n5;
		public const string URL = "ui://qws65bnegpv4q";

		public static UI_GuestButtonNode CreateInstance()
		{
			return (UI_GuestButtonNode)UIPackage.CreateObject("Desc_Login", "GuestButtonNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_n4 = (GTextField)GetChildAt(0);
			m_n5 = (GImage)GetChildAt(1);
		}
	}
}
