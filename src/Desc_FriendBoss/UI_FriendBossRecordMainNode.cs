/*
 * Wraps FriendBossRecordMainNode and binds nine children by position after base construction. They
 * include nested typed nodes for the current challenge, the records box and the assisted panel.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRecordMainNode:GComponent
	{
		public GImage m_background;
		public GComponent m_titleNode;
		public GTextField m_titleLabel;
		public UI_FriendBossCurrentChallenge m_currentChallenge;
		public GTextField m_tipInfo;
		/// <summary>
		/// When this child is built, its own ConstructFromXML fills its background, label and
		/// reward box fields.
		/// </summary>
		public UI_FriendBossRecordsNode m_recordsRewardBox;
		public UI_FriendBossAssisted m_haveBossAssisted;
		public GGroup m_mainGroup;
		public GButton m_closeButton;
		public const string URL = "ui://0qndkxbi11td41w";

		public static UI_FriendBossRecordMainNode CreateInstance()
		{
			return (UI_FriendBossRecordMainNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRecordMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleNode = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_currentChallenge = (UI_FriendBossCurrentChallenge)GetChildAt(3);
			m_tipInfo = (GTextField)GetChildAt(4);
			m_recordsRewardBox = (UI_FriendBossRecordsNode)GetChildAt(5);
			m_haveBossAssisted = (UI_FriendBossAssisted)GetChildAt(6);
			// A GGroup takes a slot in the child list like any other object, so the close button
			// after it sits at index 8, not 7.
			m_mainGroup = (GGroup)GetChildAt(7);
			m_closeButton = (GButton)GetChildAt(8);
		}
	}
}
