/*
 * Wraps one large team panel. Its first controller becomes m_teamStatus, and ten children are
 * bound by index, including hero and monster containers, replace and cancel buttons, an attribute
 * node and user name parts.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_BigTeamNode : GComponent
	{
		public Controller m_teamStatus;
		public GImage m_background;
		public GLoader m_selectedEffect;
		public GComponent m_heroNode;
		public GComponent m_monsterNode;
		public UI_ReplaceButton m_replaceButton;
		public UI_CancelButton m_cancelButton;
		public UI_TeamAttributeNode m_attributeNode;
		public GImage m_userNameBackground;
		public GTextField m_userNameText;
		public GImage m_teamIcon;
		public const string URL = "ui://2xo4bx3ovhaa9";

		public static UI_BigTeamNode CreateInstance()
		{
			return (UI_BigTeamNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "BigTeamNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are indexed apart from children, so this index 0 does not clash with the
			// background at child 0.
			m_teamStatus = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_selectedEffect = (GLoader)GetChildAt(1);
			m_heroNode = (GComponent)GetChildAt(2);
			m_monsterNode = (GComponent)GetChildAt(3);
			m_replaceButton = (UI_ReplaceButton)GetChildAt(4);
			m_cancelButton = (UI_CancelButton)GetChildAt(5);
			m_attributeNode = (UI_TeamAttributeNode)GetChildAt(6);
			m_userNameBackground = (GImage)GetChildAt(7);
			m_userNameText = (GTextField)GetChildAt(8);
			m_teamIcon = (GImage)GetChildAt(9);
		}
	}
}
