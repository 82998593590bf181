/*
 * Binds eleven children of a sacrifice popup component to fields and uses no controllers.
 * ConstructFromXML reads child indices 0 through 10 in the order saved in the package, after
 * base.ConstructFromXML has created them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossSacrificePopupNode : GComponent
	{
		public GImage m_background;
		public GImage m_titleBg;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public GComponent m_iconNode;
		public GTextField m_unlockLabel;
		public GTextField m_tipsLabel;
		public GImage m_listBg;
		public GImage m_listTitleBg;
		public GTextField m_listTitleLabel;
		/// <summary>
		/// Only the list itself is bound here; filling its items is left to callers.
		/// </summary>
		public GList m_rewards;
		public const string URL = "ui://xdp1cklcnvvq31";

		public static UI_FriendBossSacrificePopupNode CreateInstance()
		{
			return (UI_FriendBossSacrificePopupNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossSacrificePopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_background = (GImage)GetChildAt( 0 );
		    m_titleBg = (GImage)GetChildAt( 1 );
		    m_closeButton = (GButton)GetChildAt( 2 );
		    m_titleLabel = (GTextField)GetChildAt( 3 );
		    // This child is bound as a plain GComponent, so anything inside it is reached through
		    // its own children rather than through typed fields.
		    m_iconNode = (GComponent)GetChildAt( 4 );
		    m_unlockLabel = (GTextField)GetChildAt( 5 );
		    m_tipsLabel = (GTextField)GetChildAt( 6 );
		    m_listBg = (GImage)GetChildAt( 7 );
		    m_listTitleBg = (GImage)GetChildAt( 8 );
		    m_listTitleLabel = (GTextField)GetChildAt( 9 );
		    m_rewards = (GList)GetChildAt( 10 );
		}
	}
}
