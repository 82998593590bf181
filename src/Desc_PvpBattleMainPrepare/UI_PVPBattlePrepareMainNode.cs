/*
 * Wraps the PVP battle preparation screen, binding nine children by position. These are the
 * background, close, start and reward buttons, the blue and red team containers, two graphs and a
 * VS info node.
 */
namespace Desc_PvpBattleMainPrepare
{
	using UnityEngine;
	using FairyGUI;
	using FairyGUI.Utils;
	public class UI_PVPBattlePrepareMainNode : GComponent
	{
		public GImage m_background;
		public GButton m_closeButton;
		public GComponent m_blueTeamNode;
		public GComponent m_redTeamNode;
		public UI_GoButton m_startButton;
		public GButton m_rewardButton;
		public GGraph m_cover;
		public GGraph m_VSSaNode;
		public UI_VSItemNode m_VSInfoItemNode;
		public const string URL = "ui://2xo4bx3ovpub3";

		public static UI_PVPBattlePrepareMainNode CreateInstance()
		{
			return (UI_PVPBattlePrepareMainNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "PVPBattlePrepareMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
			// The team containers are cast only to GComponent, so any GComponent subclass placed
			// there binds without a specific extension.
			m_blueTeamNode = (GComponent)GetChildAt(2);
			m_redTeamNode = (GComponent)GetChildAt(3);
			m_startButton = (UI_GoButton)GetChildAt(4);
			m_rewardButton = (GButton)GetChildAt(5);
			m_cover = (GGraph)GetChildAt(6);
			m_VSSaNode = (GGraph)GetChildAt(7);
			// Child 8 must be a VSItemNode, so the binder has to have run first or this cast
			// throws.
			m_VSInfoItemNode = (UI_VSItemNode)GetChildAt(8);
		}
	}
}
