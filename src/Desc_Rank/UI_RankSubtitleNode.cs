/*
 * Binds the rank subtitle bar. Three controllers, read from controller indices 0 to 2, drive its
 * states. Twelve children are read by position: a loader, time labels with their groups, a title,
 * and four tips labels.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{			
	public class UI_RankSubtitleNode : GComponent
	{
		public Controller m_status;
		public Controller m_background;
		public Controller m_titleStatus;
		public GLoader m_background_2;
		public GTextField m_timeTitleLabel;
		public GTextField m_timeLabel;
		public GGroup m_timeGroup;
		public GTextField m_titleLabel;
		public GTextField m_tipsLabel1;
		public GTextField m_tipsLabel2;
		public GTextField m_timeTitleLabel1;
		public GTextField m_timeLabel1;
		public GGroup m_clearTimeGroup;
		public GTextField m_tipsLabel3;
		public GTextField m_tipsLabel4;
		public const string URL = "ui://eoglv0npuj1j8";

		public static UI_RankSubtitleNode CreateInstance()
		{
			return (UI_RankSubtitleNode)UIPackage.CreateObject("Desc_Rank", "RankSubtitleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			// m_background is a controller, while the loader at child 0 is bound as
			// m_background_2. Both names exist side by side, so pick by type when editing.
			m_background = GetControllerAt(1);
			m_titleStatus = GetControllerAt(2);
			m_background_2 = (GLoader)GetChildAt(0);
			m_timeTitleLabel = (GTextField)GetChildAt(1);
			m_timeLabel = (GTextField)GetChildAt(2);
			// The groups at 3 and 9 occupy child slots between the text fields. Inserting any
			// child before index 11 shifts every later index here.
			m_timeGroup = (GGroup)GetChildAt(3);
			m_titleLabel = (GTextField)GetChildAt(4);
			m_tipsLabel1 = (GTextField)GetChildAt(5);
			m_tipsLabel2 = (GTextField)GetChildAt(6);
			m_timeTitleLabel1 = (GTextField)GetChildAt(7);
			m_timeLabel1 = (GTextField)GetChildAt(8);
			m_clearTimeGroup = (GGroup)GetChildAt(9);
			m_tipsLabel3 = (GTextField)GetChildAt(10);
			m_tipsLabel4 = (GTextField)GetChildAt(11);
		}
	}
}
