/*
 * Wraps the FriendBossMainNode item. Once the base class has built its six children, it caches
 * them by display-list position, including a nested UI_FriendBossChallengeNode.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossMainNode:GComponent
	{
		public GImage m_background1;
		public GComponent m_background2;
		public GButton m_closeButton;
		public GButton m_resourceNode;
		public UI_FriendBossChallengeNode m_myChallengeNode;
		public GTextField m_titleLabel;
		public const string URL = "ui://0qndkxbikyzc1s";

		public static UI_FriendBossMainNode CreateInstance()
		{
			// The cast succeeds only when this class was registered for the item through
			// UIObjectFactory.SetPackageItemExtension before creation; otherwise CreateObject
			// builds a plain base type.
			return (UI_FriendBossMainNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			m_background2 = (GComponent)GetChildAt(1);
			m_closeButton = (GButton)GetChildAt(2);
			m_resourceNode = (GButton)GetChildAt(3);
			m_myChallengeNode = (UI_FriendBossChallengeNode)GetChildAt(4);
			m_titleLabel = (GTextField)GetChildAt(5);
		}
	}
}
