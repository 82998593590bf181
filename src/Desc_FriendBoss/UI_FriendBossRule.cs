/*
 * Wraps FriendBossRule and binds a background image, a title background, a rule node, a close
 * button and a group by position once the base class has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossRule:GComponent
	{
		public GImage m_background1;
		public GComponent m_titleBackground;
		public GComponent m_ruleNode;
		public GButton m_closeButton;
		public GGroup m_rule;
		public const string URL = "ui://0qndkxbiql8h42x";

		public static UI_FriendBossRule CreateInstance()
		{
			return (UI_FriendBossRule)UIPackage.CreateObject("Desc_FriendBoss","FriendBossRule");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// This is the same layout as UI_FriendBossRuleMainNode, except that item has a title
			// text field at index 4, which pushes its group to index 5.
			m_background1 = (GImage)GetChildAt(0);
			m_titleBackground = (GComponent)GetChildAt(1);
			m_ruleNode = (GComponent)GetChildAt(2);
			m_closeButton = (GButton)GetChildAt(3);
			m_rule = (GGroup)GetChildAt(4);
		}
	}
}
