/*
 * Button subclass for ArrowButton that exposes its first child as an image after base
 * construction. The binder registers it under its URL constant.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendRequest
{
	public class UI_ArrowButton : GButton
	{
		public GImage m_arrow;

		public const string URL = "ui://mogyoxm4q2ei9";

		public static UI_ArrowButton CreateInstance()
		{
			return (UI_ArrowButton)UIPackage.CreateObject("Desc_FriendRequest", "ArrowButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_arrow = (GImage)GetChildAt(0);
		}
	}
}
