/*
 * Same shape as UI_DashEndNullNode with one more graph: ConstructFromXML reads children 0 and 1 as
 * GGraph, so the item needs two graph children in that order.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashEndNullNode2 : GComponent
	{
		public GGraph m_node;
		public GGraph m_n1;
		public const string URL = "ui://iysasm1iovq5c";

		public static UI_DashEndNullNode2 CreateInstance()
		{
			return (UI_DashEndNullNode2)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashEndNullNode2");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_node = (GGraph)GetChildAt(0);
			m_n1 = (GGraph)GetChildAt(1);
		}
	}
}
