/*
 * Wraps the DashEndNullNode item and exposes its single graph child as m_node; ConstructFromXML
 * throws an InvalidCastException if child 0 is not a GGraph.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashEndNullNode : GComponent
	{
		public GGraph m_node;
		public const string URL = "ui://iysasm1iovq5b";

		public static UI_DashEndNullNode CreateInstance()
		{
			return (UI_DashEndNullNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashEndNullNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_node = (GGraph)GetChildAt(0);
		}
	}
}
