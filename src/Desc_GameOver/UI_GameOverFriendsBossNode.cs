/*
 * Second friends-boss result layout, with two controllers: a general status and a boss-kill
 * status. It has four numbered text fields, home and area buttons, a UI_FriendsHelpNode and a
 * reward GList. Unlike UI_GameOverFriendsBossMainNode it holds no detail node, and keeps its own
 * reward list instead.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GameOverFriendsBossNode: GComponent
	{
		public Controller m_status;
		public Controller m_killBossStatus;
		public GImage m_background;
		public GComponent m_toothedSaNode;
		public GGraph m_newRecordParticleNode1;
		public GImage m_background1;
		public GTextField m_text;
		public GTextField m_text1;
		public GTextField m_text2;
		public GTextField m_text3;
		public GButton m_homeButton;
		public GButton m_areaButton;
		public UI_FriendsHelpNode m_helpNode;
		public GList m_rewardListNode;
		public GGraph m_newRecordParticleNode2;
		public const string URL = "ui://xlf6vswhoob61d";

		public UI_GameOverFriendsBossNode()
		{
		}

		public static UI_GameOverFriendsBossNode CreateInstance()
		{
			return (UI_GameOverFriendsBossNode)UIPackage.CreateObject("Desc_GameOver", "GameOverFriendsBossNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// Controllers are read by their own index, separate from children, so controller 0 and
			// child 0 are different objects.
			m_status = GetControllerAt(0);
			m_killBossStatus = GetControllerAt(1);
			m_background = (GImage)GetChildAt(0);
			m_toothedSaNode = (GComponent)GetChildAt(1);
			m_newRecordParticleNode1 = (GGraph)GetChildAt(2);
			m_background1 = (GImage)GetChildAt(3);
			m_text = (GTextField)GetChildAt(4);
			m_text1 = (GTextField)GetChildAt(5);
			m_text2 = (GTextField)GetChildAt(6);
			m_text3 = (GTextField)GetChildAt(7);
			m_homeButton = (GButton)GetChildAt(8);
			m_areaButton = (GButton)GetChildAt(9);
			m_helpNode = (UI_FriendsHelpNode)GetChildAt(10);
			m_rewardListNode = (GList)GetChildAt(11);
			m_newRecordParticleNode2 = (GGraph)GetChildAt(12);
		}
	}
}
