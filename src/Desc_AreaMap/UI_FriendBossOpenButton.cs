/*
 * Wraps a button component from the Desc_AreaMap package. It exposes two controllers, several
 * labels, two loaders and a group as fields, which ConstructFromXML fills by position after the
 * base class has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossOpenButton : GButton
	{
		public Controller m_status;
		public Controller m_titleColor;
		public GLoader m_button;
		public GTextField m_titleLabel;
		public GTextField m_infoLabel;
		public GTextField m_timeLabel;
		public GTextField m_enterLabel;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public GGroup m_costGrounp;
		public const string URL = "ui://xdp1cklcnopzk";

		public static UI_FriendBossOpenButton CreateInstance()
		{
			return (UI_FriendBossOpenButton)UIPackage.CreateObject("Desc_AreaMap", "FriendBossOpenButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    // Controllers and children are kept in separate indexed lists, so controller index 0
		    // and child index 0 refer to different objects.
		    m_status = GetControllerAt( 0 );
		    m_titleColor = GetControllerAt( 1 );
		    m_button = (GLoader)GetChildAt( 0 );
		    m_titleLabel = (GTextField)GetChildAt( 1 );
		    m_infoLabel = (GTextField)GetChildAt( 2 );
		    m_timeLabel = (GTextField)GetChildAt( 3 );
		    m_enterLabel = (GTextField)GetChildAt( 4 );
		    m_icon = (GLoader)GetChildAt( 5 );
		    m_countLabel = (GTextField)GetChildAt( 6 );
		    m_costGrounp = (GGroup)GetChildAt( 7 );
		}
	}
}
