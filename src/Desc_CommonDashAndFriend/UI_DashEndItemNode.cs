/*
 * Wraps the DashEndItemNode item, whose first child is a DashEndCellNode; that cast succeeds only
 * once the binder has registered the child's URL to UI_DashEndCellNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashEndItemNode : GComponent
	{
		public UI_DashEndCellNode m_cellNode;
		public const string URL = "ui://iysasm1iovq5a";

		public static UI_DashEndItemNode CreateInstance()
		{
			return (UI_DashEndItemNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashEndItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_cellNode = (UI_DashEndCellNode)GetChildAt(0);
		}
	}
}
