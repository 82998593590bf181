/*
 * Binds a component's GLoader and GGraph children to fields; UI_SpaceShipDashModeNode casts its
 * first child to this type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_ModeBottomNode : GComponent
	{
		public GLoader m_bottom;
		public GGraph m_graph;
		public const string URL = "ui://xdp1cklcn1at3h";

		public static UI_ModeBottomNode CreateInstance()
		{
			return (UI_ModeBottomNode)UIPackage.CreateObject("Desc_AreaMap", "ModeBottomNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_bottom = (GLoader)GetChildAt( 0 );
		    m_graph = (GGraph)GetChildAt( 1 );
		}
	}
}
