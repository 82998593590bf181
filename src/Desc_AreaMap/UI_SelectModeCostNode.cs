/*
 * Binds a small component's icon and count text field from child indices 0 and 1. The icon is a
 * GImage rather than a GLoader, so it cannot be set by URL.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SelectModeCostNode : GComponent
	{
		public GImage m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://xdp1cklclado15";

		public static UI_SelectModeCostNode CreateInstance()
		{
			return (UI_SelectModeCostNode)UIPackage.CreateObject("Desc_AreaMap", "SelectModeCostNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_icon = (GImage)GetChildAt( 0 );
		    m_countLabel = (GTextField)GetChildAt( 1 );
		}
	}
}
