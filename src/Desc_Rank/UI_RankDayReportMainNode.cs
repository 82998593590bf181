/*
 * Outer holder for the daily report. Child 0 is bound as the report panel and child 1 as a graph
 * object, both taken by position after the base build finishes.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankDayReportMainNode : GComponent
	{
		public UI_RankDayReportNode m_node;
		public GGraph m_saNode;
		public const string URL = "ui://eoglv0npdln0j";

		public static UI_RankDayReportMainNode CreateInstance()
		{
			return (UI_RankDayReportMainNode)UIPackage.CreateObject("Desc_Rank", "RankDayReportMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_node = (UI_RankDayReportNode)GetChildAt(0);
			m_saNode = (GGraph)GetChildAt(1);
		}
	}
}
