/*
 * Wraps FriendBossStartMainNode. After base construction it caches twelve children by position,
 * among them a GList, a GGroup and a nested UI_SquadMainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossStartMainNode:GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public GImage m_subBackground;
		public GImage m_friendBossEffect;
		public GTextField m_subTitleLabel;
		public GImage m_friendBossIcon;
		public GImage m_ruleBg;
		public GTextField m_rulesLabel;
		public GList m_ruleList;
		public GGroup m_battleInfoGroup;
		public UI_SquadMainNode m_squadNode;
		public const string URL = "ui://0qndkxbiaq8b8";

		public static UI_FriendBossStartMainNode CreateInstance()
		{
			return (UI_FriendBossStartMainNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossStartMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// The casts run in order. A type mismatch at any index throws InvalidCastException,
			// which leaves the fields after it unassigned.
			m_background = (GImage)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_subBackground = (GImage)GetChildAt(3);
			m_friendBossEffect = (GImage)GetChildAt(4);
			m_subTitleLabel = (GTextField)GetChildAt(5);
			m_friendBossIcon = (GImage)GetChildAt(6);
			m_ruleBg = (GImage)GetChildAt(7);
			m_rulesLabel = (GTextField)GetChildAt(8);
			m_ruleList = (GList)GetChildAt(9);
			m_battleInfoGroup = (GGroup)GetChildAt(10);
			// Index 11 is the last bound child, so the item must keep at least twelve children in
			// this order.
			m_squadNode = (UI_SquadMainNode)GetChildAt(11);
		}
	}
}
