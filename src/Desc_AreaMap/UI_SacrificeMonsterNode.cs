/*
 * Extends GButton so that a package button exposes one controller, an icon component, a mask image
 * and a select image as typed fields, bound by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SacrificeMonsterNode : GButton
	{
		public Controller m_status;
		public GComponent m_icon;
		public GImage m_itemMask;
		public GImage m_selectIcon;
		public const string URL = "ui://xdp1cklctcps3l";

		public static UI_SacrificeMonsterNode CreateInstance()
		{
			return (UI_SacrificeMonsterNode)UIPackage.CreateObject("Desc_AreaMap", "SacrificeMonsterNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    // Controller 0 is read from the controller list and is independent of child index 0
		    // below.
		    m_status = GetControllerAt( 0 );
		    m_icon = (GComponent)GetChildAt( 0 );
		    m_itemMask = (GImage)GetChildAt( 1 );
		    m_selectIcon = (GImage)GetChildAt( 2 );
		}
	}
}
