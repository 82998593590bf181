/*
 * Wraps FriendBossRewardCoutNode. After base construction it exposes a top background image, three
 * text fields and a group at index 4.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRewardCoutNode:GComponent
	{
		public GImage m_topBg;
		public GTextField m_claimLabel;
		public GTextField m_refreshTilteLabel;
		public GTextField m_refreshLabel;
		public GGroup m_timeGroup;
		public const string URL = "ui://0qndkxbiwf8j42w";

		public static UI_FriendBossRewardCoutNode CreateInstance()
		{
			return (UI_FriendBossRewardCoutNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRewardCoutNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Indexes 0 to 4 must match the child order saved for this item. Inserting a child in
			// the editor shifts every later index, and the casts below then fail.
			m_topBg = (GImage)GetChildAt(0);
			m_claimLabel = (GTextField)GetChildAt(1);
			m_refreshTilteLabel = (GTextField)GetChildAt(2);
			m_refreshLabel = (GTextField)GetChildAt(3);
			m_timeGroup = (GGroup)GetChildAt(4);
		}
	}
}
