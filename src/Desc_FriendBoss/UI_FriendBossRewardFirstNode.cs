/*
 * Wraps FriendBossRewardFirstNode and binds seven children by position after base construction: a
 * popup component, two text fields and four images.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRewardFirstNode:GComponent
	{
		public GImage m_leftBg;
		public GImage m_icon;
		public GComponent m_popup;
		public GTextField m_popupText;
		public GImage m_goldIcon;
		public GImage m_scoreIcon;
		public GTextField m_label;
		public const string URL = "ui://0qndkxbi11td41v";

		public static UI_FriendBossRewardFirstNode CreateInstance()
		{
			return (UI_FriendBossRewardFirstNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRewardFirstNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_leftBg = (GImage)GetChildAt(0);
			m_icon = (GImage)GetChildAt(1);
			m_popup = (GComponent)GetChildAt(2);
			// m_popupText comes from this component's own child list, not from inside m_popup. The
			// two are therefore separate objects to show, hide or move.
			m_popupText = (GTextField)GetChildAt(3);
			m_goldIcon = (GImage)GetChildAt(4);
			m_scoreIcon = (GImage)GetChildAt(5);
			m_label = (GTextField)GetChildAt(6);
		}
	}
}
