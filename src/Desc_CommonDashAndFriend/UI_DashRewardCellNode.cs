/*
 * Wraps the DashRewardCellNode item with the same icon-then-count-label layout as
 * UI_DashEndCellNode; CreateInstance loads it from the Desc_CommonDashAndFriend package by item
 * name.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonDashAndFriend
{
	public class UI_DashRewardCellNode : GComponent
	{
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://iysasm1izmhf4";

		public static UI_DashRewardCellNode CreateInstance()
		{
			return (UI_DashRewardCellNode)UIPackage.CreateObject("Desc_CommonDashAndFriend", "DashRewardCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_icon = (GLoader)GetChildAt(0);
			m_countLabel = (GTextField)GetChildAt(1);
		}
	}
}
