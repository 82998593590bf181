/*
 * Shared reward detail block held by the PVE, PVP and friends-boss result screens. It has a
 * controller for the background, reward and tips labels, the reward GList, the team growth panel
 * and the gold transform panel.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GameOverDetailNode: GComponent
	{
		public Controller m_hadBackground;
		public GImage m_background;
		public GTextField m_rewardLabel;
		public GTextField m_tipsLabel;
		public GList m_rewardListNode;
		public UI_BattleTeamGrowNode m_teamGrowNode;
		public UI_GoldTransformNode m_transformNode;
		public const string URL = "ui://xlf6vswhdo2h18";

		public UI_GameOverDetailNode()
		{
		}

		public static UI_GameOverDetailNode CreateInstance()
		{
			return (UI_GameOverDetailNode)UIPackage.CreateObject("Desc_GameOver", "GameOverDetailNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_hadBackground = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_rewardLabel = (GTextField)GetChildAt(1);
			m_tipsLabel = (GTextField)GetChildAt(2);
			m_rewardListNode = (GList)GetChildAt(3);
			// Children 4 and 5 are custom types, so their extensions must also be registered, or
			// these casts throw.
			m_teamGrowNode = (UI_BattleTeamGrowNode)GetChildAt(4);
			m_transformNode = (UI_GoldTransformNode)GetChildAt(5);
		}
	}
}
