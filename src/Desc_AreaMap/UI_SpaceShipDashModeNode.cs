/*
 * Pairs a UI_ModeBottomNode and a UI_SpaceShipDashModeButton in one component, binding them from
 * child indices 0 and 1 so that callers reach the typed fields of both nested components.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SpaceShipDashModeNode : GComponent
	{
		public UI_ModeBottomNode m_bottom;
		public UI_SpaceShipDashModeButton m_top;
		public const string URL = "ui://xdp1cklcpx481a";

		public static UI_SpaceShipDashModeNode CreateInstance()
		{
			return (UI_SpaceShipDashModeNode)UIPackage.CreateObject("Desc_AreaMap", "SpaceShipDashModeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_bottom = (UI_ModeBottomNode)GetChildAt( 0 );
		    m_top = (UI_SpaceShipDashModeButton)GetChildAt( 1 );
		}
	}
}
