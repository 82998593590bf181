/*
 * Wraps FriendsBossFriends. After the base class builds the children from XML, it caches a status
 * controller, a friend list, an info label and a graph.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendsBossFriends:GComponent
	{
		public Controller m_status;
		public GList m_friendList;
		public GTextField m_infoLabel;
		public GGraph m_n81;
		public const string URL = "ui://0qndkxbi11td42p";

		public static UI_FriendsBossFriends CreateInstance()
		{
			return (UI_FriendsBossFriends)UIPackage.CreateObject("Desc_FriendBoss","FriendsBossFriends");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// This class sets no controller page. Callers choose one through m_status, and any
			// gears set in the editor react to it.
			m_status = GetControllerAt(0);
			m_friendList = (GList)GetChildAt(0);
			m_infoLabel = (GTextField)GetChildAt(1);
			m_n81 = (GGraph)GetChildAt(2);
		}
	}
}
