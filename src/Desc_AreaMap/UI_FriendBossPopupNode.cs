/*
 * Binds the children of a popup component to fields. These include nested UI_FriendBossOpenButton
 * and UI_FriendBossNode instances, whose own fields are filled when those children are
 * constructed.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossPopupNode : GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public UI_FriendBossOpenButton m_openBtn;
		public UI_FriendBossNode m_friendBossNode;
		public UI_FriendBossInfoNode m_infoNode;
		public UI_FriendBossInfoRewardNode m_rewardNode;
		public const string URL = "ui://xdp1cklcnopzi";

		public static UI_FriendBossPopupNode CreateInstance()
		{
			return (UI_FriendBossPopupNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossPopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_background = (GImage)GetChildAt( 0 );
		    m_closeButton = (GButton)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    // These casts succeed only if the children were created as the matching extension
		    // classes; a plain GComponent at these positions would throw an InvalidCastException.
		    m_openBtn = (UI_FriendBossOpenButton)GetChildAt( 3 );
		    m_friendBossNode = (UI_FriendBossNode)GetChildAt( 4 );
		    m_infoNode = (UI_FriendBossInfoNode)GetChildAt( 5 );
		    m_rewardNode = (UI_FriendBossInfoRewardNode)GetChildAt( 6 );
		}
	}
}
