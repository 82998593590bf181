/*
 * Binds a mode selection component's controller, background and title, plus two nested components,
 * UI_SelectModeItemListNode and UI_SelectMoveUpNode, whose own fields are bound as those children
 * are constructed.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SelectModeNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public UI_SelectModeItemListNode m_listNode;
		public GTextField m_titleLabel;
		public UI_SelectMoveUpNode m_moveIcon;
		public const string URL = "ui://xdp1cklclado14";

		public static UI_SelectModeNode CreateInstance()
		{
			return (UI_SelectModeNode)UIPackage.CreateObject("Desc_AreaMap", "SelectModeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    m_background = (GImage)GetChildAt( 0 );
		    // This cast throws if the package child at index 1 was not built as
		    // UI_SelectModeItemListNode.
		    m_listNode = (UI_SelectModeItemListNode)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    m_moveIcon = (UI_SelectMoveUpNode)GetChildAt( 3 );
		}
	}
}
