/*
 * Wraps the DashEndCellNode item: ConstructFromXML caches its icon loader and count label by child
 * index, so the item's child order and types must match these casts.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashEndCellNode : GComponent
	{
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://iysasm1iovq59";

		public static UI_DashEndCellNode CreateInstance()
		{
			return (UI_DashEndCellNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashEndCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_icon = (GLoader)GetChildAt(0);
			m_countLabel = (GTextField)GetChildAt(1);
		}
	}
}
