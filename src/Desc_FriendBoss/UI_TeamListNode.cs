/*
 * Wraps TeamListNode and exposes a GList at index 0 and a graph at index 1 after base
 * construction.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_TeamListNode:GComponent
	{
		public GList m_teamList;
		public GGraph m_n170;
		public const string URL = "ui://0qndkxbikyzc1o";

		public static UI_TeamListNode CreateInstance()
		{
			return (UI_TeamListNode)UIPackage.CreateObject("Desc_FriendBoss","TeamListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_teamList = (GList)GetChildAt(0);
			m_n170 = (GGraph)GetChildAt(1);
		}
	}
}
