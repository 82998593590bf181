/*
 * Binds a rule panel component's controller, background, title pieces and an inner GComponent to
 * fields; UI_FriendBossNode casts its first child to this type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_AreaMap
{
	public class UI_FriendBossRuleNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GComponent m_titleBg;
		public GTextField m_titleLabel;
		public GComponent m_ruleNode;
		public const string URL = "ui://xdp1cklcg4t328";

		public static UI_FriendBossRuleNode CreateInstance()
		{
			return (UI_FriendBossRuleNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossRuleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

		    m_status = GetControllerAt( 0 );
		    m_background = (GImage)GetChildAt( 0 );
		    m_titleBg = (GComponent)GetChildAt( 1 );
		    m_titleLabel = (GTextField)GetChildAt( 2 );
		    // This child is held only as a GComponent, so callers must look up its own children
		    // themselves.
		    m_ruleNode = (GComponent)GetChildAt( 3 );
		}
	}
}
