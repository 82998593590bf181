/*
 * Extends GButton to bind one controller and eight children as typed fields by position. The
 * children run from the title text and background, through the icon and time elements, to a cover,
 * a lock image and a group.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_SpaceShipDashModeButton : GButton
	{
		public Controller m_status;
		public GTextField m_title;
		public GImage m_background;
		public GLoader m_icon;
		public GLoader m_timeBg;
		public GTextField m_timeLabel;
		public GImage m_cover;
		public GImage m_lockIcon;
		public GGroup m_top;
		public const string URL = "ui://xdp1cklcn1at3j";

		public static UI_SpaceShipDashModeButton CreateInstance()
		{
			return (UI_SpaceShipDashModeButton)UIPackage.CreateObject("Desc_AreaMap", "SpaceShipDashModeButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    // Index 0 is the title text field, not the background; every index below follows the
		    // child order saved in the package.
		    m_title = (GTextField)GetChildAt( 0 );
		    m_background = (GImage)GetChildAt( 1 );
		    m_icon = (GLoader)GetChildAt( 2 );
		    m_timeBg = (GLoader)GetChildAt( 3 );
		    m_timeLabel = (GTextField)GetChildAt( 4 );
		    m_cover = (GImage)GetChildAt( 5 );
		    m_lockIcon = (GImage)GetChildAt( 6 );
		    m_top = (GGroup)GetChildAt( 7 );
		}
	}
}
