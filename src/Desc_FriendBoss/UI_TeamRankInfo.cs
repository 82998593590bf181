/*
 * Wraps TeamRankInfo. After base construction it caches a status controller and nine children by
 * position, including two GGroup entries and two nested GComponent nodes.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_TeamRankInfo:GComponent
	{
		public Controller m_status;
		public GButton m_leaderIcon;
		public GTextField m_teamTitle;
		public GTextField m_leaderName;
		public GGroup m_teamNameGroup;
		public GTextField m_rankTitle;
		public GTextField m_otherRankTitle;
		public GGroup m_rankGroup;
		public GComponent m_matchRankIcon;
		public GComponent m_rankScore;
		public const string URL = "ui://0qndkxbikyzc1m";

		public static UI_TeamRankInfo CreateInstance()
		{
			return (UI_TeamRankInfo)UIPackage.CreateObject("Desc_FriendBoss","TeamRankInfo");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_leaderIcon = (GButton)GetChildAt(0);
			m_teamTitle = (GTextField)GetChildAt(1);
			m_leaderName = (GTextField)GetChildAt(2);
			// The groups at indexes 3 and 6 are siblings in the same child list, not containers,
			// so the text fields near them are reached directly rather than through a group.
			m_teamNameGroup = (GGroup)GetChildAt(3);
			m_rankTitle = (GTextField)GetChildAt(4);
			m_otherRankTitle = (GTextField)GetChildAt(5);
			m_rankGroup = (GGroup)GetChildAt(6);
			m_matchRankIcon = (GComponent)GetChildAt(7);
			m_rankScore = (GComponent)GetChildAt(8);
		}
	}
}
