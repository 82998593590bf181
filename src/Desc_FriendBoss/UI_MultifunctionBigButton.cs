/*
 * Button subclass for MultifunctionBigButton. Base construction sets up the button behaviour, then
 * the override exposes its first two children as a loader and a text field.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_MultifunctionBigButton:GButton
	{
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://0qndkxbiex7t42u";

		public static UI_MultifunctionBigButton CreateInstance()
		{
			return (UI_MultifunctionBigButton)UIPackage.CreateObject("Desc_FriendBoss","MultifunctionBigButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_icon = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
