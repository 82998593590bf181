/*
 * Binds the main rank screen. It holds a background, a title, a tab button, a subtitle node, a
 * rank list, the player's own row, a close button and a tips label. Each is read from its child
 * index after the base class has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankMainNode : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GButton m_rankTabButton;
		public UI_RankSubtitleNode m_subtitleNode;
		public UI_RankListNode m_listNode;
		public UI_RankMyCellNode m_myCellNode;
		public GButton m_closeButton;
		public GTextField m_tipsLabel;
		public const string URL = "ui://eoglv0npuj1j0";

		public static UI_RankMainNode CreateInstance()
		{
			return (UI_RankMainNode)UIPackage.CreateObject("Desc_Rank", "RankMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_rankTabButton = (GButton)GetChildAt(2);
			m_subtitleNode = (UI_RankSubtitleNode)GetChildAt(3);
			m_listNode = (UI_RankListNode)GetChildAt(4);
			m_myCellNode = (UI_RankMyCellNode)GetChildAt(5);
			m_closeButton = (GButton)GetChildAt(6);
			// The tips label is the last child here, after the close button. In
			// UI_RankFriendMainNode it sits before the self row, so the two screens cannot share
			// index code.
			m_tipsLabel = (GTextField)GetChildAt(7);
		}
	}
}
