/*
 * Binds a package component's list and its GGraph child m_n1 to fields; CreateInstance builds the
 * component by name and casts the result to this class.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendMaskInviteListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n1;
		public const string URL = "ui://xdp1cklcwvmf4m";

		public static UI_FriendMaskInviteListNode CreateInstance()
		{
			return (UI_FriendMaskInviteListNode)UIPackage.CreateObject("Desc_AreaMap", "FriendMaskInviteListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_list = (GList)GetChildAt( 0 );
		    m_n1 = (GGraph)GetChildAt( 1 );
		}
	}
}
