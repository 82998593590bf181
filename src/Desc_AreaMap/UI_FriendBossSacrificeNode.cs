/*
 * Binds a sacrifice panel component's controller, background, title image and label, tips label
 * and icon button to fields, after the base constructor has built its children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossSacrificeNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GImage m_titleBg;
		public GTextField m_titleLabel;
		public GTextField m_tipsLabel;
		public GButton m_icon;
		public const string URL = "ui://xdp1cklcnvvq3a";

		public static UI_FriendBossSacrificeNode CreateInstance()
		{
			return (UI_FriendBossSacrificeNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossSacrificeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    m_background = (GImage)GetChildAt( 0 );
		    m_titleBg = (GImage)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    m_tipsLabel = (GTextField)GetChildAt( 3 );
		    // This child is typed as GButton, so button members such as selected are available on
		    // it without a further cast.
		    m_icon = (GButton)GetChildAt( 4 );
		}
	}
}
