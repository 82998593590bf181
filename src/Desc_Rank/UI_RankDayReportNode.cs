/*
 * Binds the daily report panel. Titles and a see-more button come first, then a label, a graph and
 * the player's own row, then three rows of the same type for the top ranks. A group and a close
 * button come last. All are fetched by child index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankDayReportNode : GComponent
	{
		public GImage m_background;
		public GComponent m_titleBackground;
		public GTextField m_titleLabel;
		public GImage m_background1;
		public GTextField m_titleLabel1;
		public UI_SeeMoreButton m_seeButton;
		public GTextField m_titleLabel2;
		public GTextField m_notchangeLabel;
		public GGraph m_rankSaNode;
		public UI_DayReportCellNode m_myCellNode;
		public UI_RankDayReportCellNode m_rank1Node;
		public UI_RankDayReportCellNode m_rank2Node;
		public UI_RankDayReportCellNode m_rank3Node;
		public GGroup m_rankListGrounp;
		public GButton m_closeButton;
		public const string URL = "ui://eoglv0npdln0r";

		/// <summary>
		/// The cast succeeds only when the RankDayReportNode item has been registered with this
		/// class through UIObjectFactory. Without that, CreateObject yields an object of the
		/// default type.
		/// </summary>
		public static UI_RankDayReportNode CreateInstance()
		{
			return (UI_RankDayReportNode)UIPackage.CreateObject("Desc_Rank", "RankDayReportNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_background1 = (GImage)GetChildAt(3);
			m_titleLabel1 = (GTextField)GetChildAt(4);
			m_seeButton = (UI_SeeMoreButton)GetChildAt(5);
			m_titleLabel2 = (GTextField)GetChildAt(6);
			m_notchangeLabel = (GTextField)GetChildAt(7);
			m_rankSaNode = (GGraph)GetChildAt(8);
			m_myCellNode = (UI_DayReportCellNode)GetChildAt(9);
			// Children 10 to 12 share one row type, so the three top ranks can be filled by the
			// same code. The group at 13 takes a child index like any other child, so removing it
			// would shift the close button to 13.
			m_rank1Node = (UI_RankDayReportCellNode)GetChildAt(10);
			m_rank2Node = (UI_RankDayReportCellNode)GetChildAt(11);
			m_rank3Node = (UI_RankDayReportCellNode)GetChildAt(12);
			m_rankListGrounp = (GGroup)GetChildAt(13);
			m_closeButton = (GButton)GetChildAt(14);
		}
	}
}
