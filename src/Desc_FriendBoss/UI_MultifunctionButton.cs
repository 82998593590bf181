/*
 * Button subclass for MultifunctionButton. It binds a status controller at controller index 0,
 * plus an icon loader and a title field at children 0 and 1.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_MultifunctionButton:GButton
	{
		public Controller m_status;
		public GLoader m_icon;
		public GTextField m_title;
		public const string URL = "ui://0qndkxbikyzc1f";

		public static UI_MultifunctionButton CreateInstance()
		{
			return (UI_MultifunctionButton)UIPackage.CreateObject("Desc_FriendBoss","MultifunctionButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// This runs after base.ConstructFromXML, because only then do the controllers and
			// children exist.
			m_status = GetControllerAt(0);
			m_icon = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
