/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipBattle
{
	/// <summary>
	/// Wrapper whose only child is the friends and revenge panel.
	/// </summary>
	public class UI_FriendsAndRevengeMainNode : GComponent
	{
		public UI_FriendsAndRevengeNode m_node;

		public const string URL = "ui://dwsl3hiwjkn9j";

		public static UI_FriendsAndRevengeMainNode CreateInstance()
		{
			return (UI_FriendsAndRevengeMainNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "FriendsAndRevengeMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Needs UI_FriendsAndRevengeNode registered for that URL, otherwise the cast fails.
			m_node = (UI_FriendsAndRevengeNode)GetChildAt(0);
		}
	}
}
