/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipAttire
{
	/// <summary>
	/// Typed view over the SelectItemCellNode component: each m_ field holds one controller or
	/// child of the built component, so callers reach its parts by field instead of looking them up
	/// by name.
	/// </summary>
	public class UI_SelectItemCellNode : GComponent
	{
		public Controller m_status;
		public Controller m_itemStatus;
		public Controller m_effectXYStatus;
		public GImage m_ShopShadow;
		public GComponent m_node;
		public GTextField m_timeLabel;
		public GTextField m_remainTime;
		public GGroup m_time;
		public GTextField m_tipsLabel;
		public UI_SelectItemButton m_selectButton;
		public GButton m_infoBtn;
		public GTextField m_currentLabel;
		public GTextField m_effectLabel;
		public GTextField m_effectValueLabel;
		public GGroup m_effectGroup;

		/// <summary>
		/// Resource URL of the same package item that CreateInstance builds by package and
		/// component name.
		/// </summary>
		public const string URL = "ui://uxeiqo2mqjg6a";

		public static UI_SelectItemCellNode CreateInstance()
		{
			return (UI_SelectItemCellNode)UIPackage.CreateObject("Desc_SpaceShipAttire", "SelectItemCellNode");
		}

		/// <summary>
		/// Runs while FairyGUI builds the component; base.ConstructFromXML must come first, since
		/// it creates the controllers and children that the index lookups below read.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers and children are separate lists, so index 0 here and index 0 in
			// GetChildAt refer to different objects.
			m_status = GetControllerAt(0);
			m_itemStatus = GetControllerAt(1);
			m_effectXYStatus = GetControllerAt(2);
			m_ShopShadow = (GImage)GetChildAt(0);
			m_node = (GComponent)GetChildAt(1);
			m_timeLabel = (GTextField)GetChildAt(2);
			m_remainTime = (GTextField)GetChildAt(3);
			m_time = (GGroup)GetChildAt(4);
			m_tipsLabel = (GTextField)GetChildAt(5);
			m_selectButton = (UI_SelectItemButton)GetChildAt(6);
			m_infoBtn = (GButton)GetChildAt(7);
			m_currentLabel = (GTextField)GetChildAt(8);
			m_effectLabel = (GTextField)GetChildAt(9);
			m_effectValueLabel = (GTextField)GetChildAt(10);
			m_effectGroup = (GGroup)GetChildAt(11);
		}
	}
}
