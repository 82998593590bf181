/*
 * Binds the friend team ranking screen. Its background, title background, title text and team rank
 * list are read from children 0 to 3 after the base build, and a cast fails if any child there has
 * another type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankFriendTeamMainNode : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GTextField m_titleLabel;
		public UI_FriendTeamRankListNode m_listNode;
		public const string URL = "ui://eoglv0npbywl1b";

		public static UI_RankFriendTeamMainNode CreateInstance()
		{
			return (UI_RankFriendTeamMainNode)UIPackage.CreateObject("Desc_Rank", "RankFriendTeamMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_listNode = (UI_FriendTeamRankListNode)GetChildAt(3);
		}
	}
}
