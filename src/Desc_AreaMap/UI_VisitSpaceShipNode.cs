/*
 * Wraps a button-type component from the Desc_AreaMap package and exposes its four children as
 * typed fields, which are filled by index when FairyGUI builds the component from package data.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_VisitSpaceShipNode : GButton
	{
		public GImage m_background;
		public GButton m_avatar;
		public GTextField m_title;
		public GGraph m_graph;
		/// <summary>
		/// Package item URL that identifies this component.
		/// </summary>
		public const string URL = "ui://xdp1cklcmfby3m";
		
		public UI_VisitSpaceShipNode()
		{
		}
		
		public static UI_VisitSpaceShipNode CreateInstance()
		{
			return (UI_VisitSpaceShipNode)UIPackage.CreateObject("Desc_AreaMap", "VisitSpaceShipNode");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			m_background = (GImage)GetChildAt(0);
			m_avatar = (GButton)GetChildAt(1);
			m_title = (GTextField)GetChildAt(2);
			m_graph = (GGraph)GetChildAt(3);
		}
	}
}
