/*
 * Binds a component from the Desc_AreaMap package to typed fields: one controller, a rule node and
 * a help node, so callers reach them by name instead of by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossNode : GComponent
	{
		public Controller m_status;
		public UI_FriendBossRuleNode m_ruleNode;
		public UI_FriendBossHelpNode m_helpNode;
		public const string URL = "ui://xdp1cklcg4t329";

		public static UI_FriendBossNode CreateInstance()
		{
			return (UI_FriendBossNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    m_ruleNode = (UI_FriendBossRuleNode)GetChildAt( 0 );
		    m_helpNode = (UI_FriendBossHelpNode)GetChildAt( 1 );
		}
	}
}
