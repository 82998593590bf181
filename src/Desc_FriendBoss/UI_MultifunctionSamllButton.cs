/*
 * Button subclass for MultifunctionSamllButton. It has the same two-child layout as
 * UI_MultifunctionBigButton, a loader at index 0 and a text field at index 1, and no controller.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_MultifunctionSamllButton:GButton
	{
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://0qndkxbimo9y42v";

		public static UI_MultifunctionSamllButton CreateInstance()
		{
			return (UI_MultifunctionSamllButton)UIPackage.CreateObject("Desc_FriendBoss","MultifunctionSamllButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_icon = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
