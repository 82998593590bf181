/*
 * Wraps FriendBossRuleMainNode. After base construction it caches six children by display-list
 * position, ending with a title text field and a group.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRuleMainNode:GComponent
	{
		public GImage m_background1;
		public GComponent m_titleBackground;
		public GComponent m_ruleNode;
		public GButton m_closeButton;
		public GTextField m_title;
		public GGroup m_rule;
		public const string URL = "ui://0qndkxbikyzc10";

		public static UI_FriendBossRuleMainNode CreateInstance()
		{
			return (UI_FriendBossRuleMainNode)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRuleMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background1 = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_ruleNode = (GComponent)GetChildAt(2);
			m_closeButton = (GButton)GetChildAt(3);
			// The title at index 4 is what separates this layout from UI_FriendBossRule. Casting
			// child 4 of that item as a GTextField would fail, because the slot there holds a
			// GGroup.
			m_title = (GTextField)GetChildAt(4);
			m_rule = (GGroup)GetChildAt(5);
		}
	}
}
