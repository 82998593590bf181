/*
 * Wraps the FriendBossTabButton item as a GButton; m_newIcon is cast only to GComponent, so any
 * component type fits that slot.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_FriendBossTabButton : GButton
	{
		public Controller m_NewInfo;
		public GLoader m_icon;
		public GTextField m_title;
		public GComponent m_newIcon;
		public const string URL = "ui://iysasm1irdo85";

		public static UI_FriendBossTabButton CreateInstance()
		{
			return (UI_FriendBossTabButton)UIPackage.CreateObject("Desc_CommonDashAndFriend", "FriendBossTabButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are indexed separately from children, so controller 0 and child 0 are
			// different objects.
			m_NewInfo = GetControllerAt(0);
			m_icon = (GLoader)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
			m_newIcon = (GComponent)GetChildAt(2);
		}
	}
}
