/*
 * Binds a component's GList and GGraph to fields, using child indices 0 and 1 in the order saved
 * in the package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendHelpListNode : GComponent
	{
		public GList m_list;
		public GGraph m_n3;
		public const string URL = "ui://xdp1cklcwvmf4l";

		public static UI_FriendHelpListNode CreateInstance()
		{
			return (UI_FriendHelpListNode)UIPackage.CreateObject("Desc_AreaMap", "FriendHelpListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_list = (GList)GetChildAt( 0 );
		    m_n3 = (GGraph)GetChildAt( 1 );
		}
	}
}
