/*
 * Binds the friend ranking screen. It holds a background, a title, a tab button, a subtitle node,
 * a friend list, a tips label, the player's own row, a close button and a web node. Each is read
 * by position once the base class has created the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankFriendMainNode : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GButton m_rankTabButton;
		public UI_RankSubtitleNode m_subtitleNode;
		public UI_FriendMainListNode m_listNode;
		public GTextField m_tipsLabel;
		public UI_FriendRankMySelfCellNode m_myselfNode;
		public GButton m_closeButton;
		public UI_RankWebNode m_n8;
		public const string URL = "ui://eoglv0npfj33t";

		public static UI_RankFriendMainNode CreateInstance()
		{
			return (UI_RankFriendMainNode)UIPackage.CreateObject("Desc_Rank", "RankFriendMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The first four children follow the same order as UI_RankMainNode. From child 4 on,
			// this screen has a friend list, then tips before the self row. Any reordering in the
			// package must be mirrored here.
			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_rankTabButton = (GButton)GetChildAt(2);
			m_subtitleNode = (UI_RankSubtitleNode)GetChildAt(3);
			m_listNode = (UI_FriendMainListNode)GetChildAt(4);
			m_tipsLabel = (GTextField)GetChildAt(5);
			m_myselfNode = (UI_FriendRankMySelfCellNode)GetChildAt(6);
			m_closeButton = (GButton)GetChildAt(7);
			m_n8 = (UI_RankWebNode)GetChildAt(8);
		}
	}
}
