/*
 * Binds a compact rank row with a rank icon, avatar, name, three team slots and a cup node. These
 * are read from children 0 to 6 once the base class has built them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankDayReportCellNode : GComponent
	{
		public GComponent m_rankIcon;
		public GButton m_avatar;
		public GTextField m_nameLabel;
		public GComponent m_team1;
		public GComponent m_team2;
		public GComponent m_team3;
		public UI_RankCupNode m_cupNode;
		public const string URL = "ui://eoglv0npdln0q";

		public static UI_RankDayReportCellNode CreateInstance()
		{
			return (UI_RankDayReportCellNode)UIPackage.CreateObject("Desc_Rank", "RankDayReportCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// This layout has no background or line images, so its indices start at the rank icon.
			// Reusing UI_RankCellNode's indices here would mis-cast.
			m_rankIcon = (GComponent)GetChildAt(0);
			m_avatar = (GButton)GetChildAt(1);
			m_nameLabel = (GTextField)GetChildAt(2);
			m_team1 = (GComponent)GetChildAt(3);
			m_team2 = (GComponent)GetChildAt(4);
			m_team3 = (GComponent)GetChildAt(5);
			m_cupNode = (UI_RankCupNode)GetChildAt(6);
		}
	}
}
