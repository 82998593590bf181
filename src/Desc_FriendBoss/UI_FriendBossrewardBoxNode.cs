/*
 * Wraps FriendBossrewardBoxNode and binds a background image, an icon image and a number field by
 * position. UI_FriendBossRecordsNode holds one instance of it as its m_rewardBox.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossrewardBoxNode:GComponent
	{
		public GImage m_rewardBoxBg;
		public GImage m_rewardBoxIcon;
		public GTextField m_rewardBoxNumber;
		public const string URL = "ui://0qndkxbi11td41x";

		public static UI_FriendBossrewardBoxNode CreateInstance()
		{
			return (UI_FriendBossrewardBoxNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossrewardBoxNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The two images must stay at indexes 0 and 1 with the text field after them.
			m_rewardBoxBg = (GImage)GetChildAt(0);
			m_rewardBoxIcon = (GImage)GetChildAt(1);
			m_rewardBoxNumber = (GTextField)GetChildAt(2);
		}
	}
}
