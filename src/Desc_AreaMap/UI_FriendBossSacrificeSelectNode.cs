/*
 * Binds a selection dialog component's controller, background, title pieces, close and confirm
 * buttons, a list and a tips label to fields. They are filled by position once the base class has
 * built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossSacrificeSelectNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GImage m_titleBg;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public GList m_list;
		public GButton m_confirmButton;
		public GTextField m_tipsLabel;
		public const string URL = "ui://xdp1cklcnvvq3c";

		public static UI_FriendBossSacrificeSelectNode CreateInstance()
		{
			return (UI_FriendBossSacrificeSelectNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossSacrificeSelectNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    // The controller list is separate from the child list, so index 0 here does not refer
		    // to the background.
		    m_status = GetControllerAt( 0 );
		    m_background = (GImage)GetChildAt( 0 );
		    m_titleBg = (GImage)GetChildAt( 1 );
		    m_closeButton = (GButton)GetChildAt( 2 );
		    m_titleLabel = (GTextField)GetChildAt( 3 );
		    m_list = (GList)GetChildAt( 4 );
		    m_confirmButton = (GButton)GetChildAt( 5 );
		    m_tipsLabel = (GTextField)GetChildAt( 6 );
		}
	}
}
