/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Binds the FriendsAndRevengeNode component, which UI_FriendsAndRevengeMainNode holds as its
	/// only child; the nested UI_SpaceShipTabNode gives typed access to two tab buttons.
	/// </summary>
	public class UI_FriendsAndRevengeNode : GComponent
	{
		public Controller m_hadFriends;
		public GImage m_background;
		public UI_SpaceShipTabNode m_tabNode;
		public GButton m_closeButton;
		public GList m_listNode;
		public GTextField m_friendsTips1;
		public GButton m_addFriendsButton;
		public GGroup m_friendsTipsNode;

		public const string URL = "ui://dwsl3hiwl3jno";

		public static UI_FriendsAndRevengeNode CreateInstance()
		{
			return (UI_FriendsAndRevengeNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "FriendsAndRevengeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// m_hadFriends is the component's first controller; changing its selected page through
			// this field switches whatever gears the package ties to it.
			m_hadFriends = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_tabNode = (UI_SpaceShipTabNode)GetChildAt(1);
			m_closeButton = (GButton)GetChildAt(2);
			m_listNode = (GList)GetChildAt(3);
			m_friendsTips1 = (GTextField)GetChildAt(4);
			m_addFriendsButton = (GButton)GetChildAt(5);
			// m_friendsTipsNode is a group at index 6, right after the tip text and the add button
			// at 4 and 5.
			m_friendsTipsNode = (GGroup)GetChildAt(6);
		}
	}
}
