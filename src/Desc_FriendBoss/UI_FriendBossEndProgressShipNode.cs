/*
 * Typed wrapper for FriendBossEndProgressShipNode. After base construction it exposes the first
 * child as a progress bar and the second as a loader.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossEndProgressShipNode:GComponent
	{
		public GProgressBar m_leftBar;
		public GLoader m_bossIcon;
		public const string URL = "ui://0qndkxbiaq8bf";

		public static UI_FriendBossEndProgressShipNode CreateInstance()
		{
			return (UI_FriendBossEndProgressShipNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossEndProgressShipNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// These explicit casts throw InvalidCastException if the children are reordered so
			// that a different type sits at either index.
			m_leftBar = (GProgressBar)GetChildAt(0);
			m_bossIcon = (GLoader)GetChildAt(1);
		}
	}
}
