/*
 * Binds the player's own rank row. It has the same parts as a normal rank row, but with a single
 * background of type UI_RankBackground4, a UI_RankMyIconNode as rank icon, and no controller. Each
 * part is fetched by child index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankMyCellNode : GComponent
	{
		public UI_RankBackground4 m_background;
		public UI_RankMyIconNode m_rankIcon;
		public GImage m_line1;
		public GButton m_avatar;
		public GTextField m_nameLabel;
		public GImage m_line2;
		public GComponent m_team1;
		public GImage m_line3;
		public GComponent m_team2;
		public GImage m_line4;
		public GComponent m_team3;
		public GImage m_line5;
		public UI_RankCupNode m_cupNode;
		public const string URL = "ui://eoglv0npuj1jh";

		public static UI_RankMyCellNode CreateInstance()
		{
			return (UI_RankMyCellNode)UIPackage.CreateObject("Desc_Rank", "RankMyCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// There is no second background image, so every index after 0 is one lower than in
			// UI_RankCellNode. For example, the cup node sits at 12, not 13.
			m_background = (UI_RankBackground4)GetChildAt(0);
			m_rankIcon = (UI_RankMyIconNode)GetChildAt(1);
			m_line1 = (GImage)GetChildAt(2);
			m_avatar = (GButton)GetChildAt(3);
			m_nameLabel = (GTextField)GetChildAt(4);
			m_line2 = (GImage)GetChildAt(5);
			m_team1 = (GComponent)GetChildAt(6);
			m_line3 = (GImage)GetChildAt(7);
			m_team2 = (GComponent)GetChildAt(8);
			m_line4 = (GImage)GetChildAt(9);
			m_team3 = (GComponent)GetChildAt(10);
			m_line5 = (GImage)GetChildAt(11);
			m_cupNode = (UI_RankCupNode)GetChildAt(12);
		}
	}
}
