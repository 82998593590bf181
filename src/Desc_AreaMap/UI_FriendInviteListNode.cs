/*
 * Binds a component's list and its GGraph child m_n30 to fields by position; CreateInstance builds
 * the component by name from the Desc_AreaMap package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendInviteListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n30;
		public const string URL = "ui://xdp1cklchu524j";

		public static UI_FriendInviteListNode CreateInstance()
		{
			return (UI_FriendInviteListNode)UIPackage.CreateObject("Desc_AreaMap", "FriendInviteListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_list = (GList)GetChildAt( 0 );
		    m_n30 = (GGraph)GetChildAt( 1 );
		}
	}
}
