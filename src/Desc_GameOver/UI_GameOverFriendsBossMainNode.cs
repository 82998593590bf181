/*
 * Result screen for the friends-boss mode. It shows score and history-high texts, a new-record
 * label with two particle graphs, the shared detail node, and home, area and help buttons. Its
 * children at indices 0 to 13 match UI_GameOverPVENode in type and field name, with the help
 * button added at index 14.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GameOverFriendsBossMainNode: GComponent
	{
		public GImage m_background;
		public GComponent m_toothedSaNode;
		public GTextField m_newRecord;
		public GTextField m_modeText;
		public GTextField m_scoreText;
		public GTextField m_scoreLabel;
		public GComponent m_bonus;
		public GGroup m_scoreGroup;
		public GTextField m_historyHighScoreText;
		public GGraph m_newRecordParticleNode1;
		public UI_GameOverDetailNode m_detailNode;
		public GButton m_homeButton;
		public GButton m_areaButton;
		public GGraph m_newRecordParticleNode2;
		public GButton m_helpButton;
		public const string URL = "ui://xlf6vswhgbih37";

		public UI_GameOverFriendsBossMainNode()
		{
		}

		public static UI_GameOverFriendsBossMainNode CreateInstance()
		{
			return (UI_GameOverFriendsBossMainNode)UIPackage.CreateObject("Desc_GameOver", "GameOverFriendsBossMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)GetChildAt(0);
			m_toothedSaNode = (GComponent)GetChildAt(1);
			m_newRecord = (GTextField)GetChildAt(2);
			m_modeText = (GTextField)GetChildAt(3);
			m_scoreText = (GTextField)GetChildAt(4);
			m_scoreLabel = (GTextField)GetChildAt(5);
			m_bonus = (GComponent)GetChildAt(6);
			m_scoreGroup = (GGroup)GetChildAt(7);
			m_historyHighScoreText = (GTextField)GetChildAt(8);
			m_newRecordParticleNode1 = (GGraph)GetChildAt(9);
			// The object here is whatever class the binder registered for the detail node's URL,
			// and it must be castable to UI_GameOverDetailNode.
			m_detailNode = (UI_GameOverDetailNode)GetChildAt(10);
			m_homeButton = (GButton)GetChildAt(11);
			m_areaButton = (GButton)GetChildAt(12);
			m_newRecordParticleNode2 = (GGraph)GetChildAt(13);
			// Index 14 is the last child read. A layout with fewer children makes GetChildAt throw
			// here.
			m_helpButton = (GButton)GetChildAt(14);
		}
	}
}
