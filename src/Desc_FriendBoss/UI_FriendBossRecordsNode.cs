/*
 * Wraps FriendBossRecordsNode. After base construction it binds a background image, a records
 * label and a nested UI_FriendBossrewardBoxNode, whose own override then binds that node's
 * background, icon and number field.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRecordsNode:GComponent
	{
		public GImage m_recordsBg;
		public GTextField m_assistanceRecordsLabel;
		public UI_FriendBossrewardBoxNode m_rewardBox;
		public const string URL = "ui://0qndkxbi11td428";

		public static UI_FriendBossRecordsNode CreateInstance()
		{
			return (UI_FriendBossRecordsNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRecordsNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_recordsBg = (GImage)GetChildAt(0);
			m_assistanceRecordsLabel = (GTextField)GetChildAt(1);
			m_rewardBox = (UI_FriendBossrewardBoxNode)GetChildAt(2);
		}
	}
}
