/*
 * Binds the FriendBossEndProgressItem package item to typed fields. Once the base class has built
 * the component from its XML, the override caches the item's two controllers and four children by
 * their position.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossEndProgressItem:GComponent
	{
		public Controller m_progressStatus;
		public Controller m_status;
		public GProgressBar m_middleBar;
		public GProgressBar m_rightBar;
		public GComponent m_rewardNode;
		public UI_FriendBossAvatarNode m_bossAvatar;
		public const string URL = "ui://0qndkxbiaq8bc";

		public static UI_FriendBossEndProgressItem CreateInstance()
		{
			return (UI_FriendBossEndProgressItem)UIPackage.CreateObject("Desc_FriendBoss","FriendBossEndProgressItem");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller indexes are counted separately from child indexes, so controller 0 and
			// child 0 are unrelated objects.
			m_progressStatus = GetControllerAt(0);
			m_status = GetControllerAt(1);
			m_middleBar = (GProgressBar)GetChildAt(0);
			m_rightBar = (GProgressBar)GetChildAt(1);
			m_rewardNode = (GComponent)GetChildAt(2);
			m_bossAvatar = (UI_FriendBossAvatarNode)GetChildAt(3);
		}
	}
}
