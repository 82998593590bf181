/*
 * PVP result screen driven by one results controller. It holds a results node, blue and red
 * emotion components, loser and winner displays, a gold reward node, home and area buttons, the
 * shared detail node, a mask graph and a further button. All are read by child index after the
 * base XML parse.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_GameOverPVPNode: GComponent
	{
		public Controller m_resultsStatus;
		public GImage m_background;
		public GGraph m_animationNode;
		public UI_PVPResultsNode m_resultsNode;
		public GComponent m_blueEmotionNode;
		public GComponent m_redEmotionNode;
		public UI_PVPLoserNode m_loser;
		public GLoader m_winer;
		public UI_PVPGetGoldNode m_getGoldNode;
		public GImage m_background1;
		public GButton m_homeButton;
		public GButton m_areaButton;
		public UI_GameOverDetailNode m_detailNode;
		public GGraph m_maskNode;
		public GButton m_fullButton;
		public const string URL = "ui://xlf6vswheuteh";

		public UI_GameOverPVPNode()
		{
		}

		public static UI_GameOverPVPNode CreateInstance()
		{
			return (UI_GameOverPVPNode)UIPackage.CreateObject("Desc_GameOver", "GameOverPVPNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_resultsStatus = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_animationNode = (GGraph)GetChildAt(1);
			m_resultsNode = (UI_PVPResultsNode)GetChildAt(2);
			m_blueEmotionNode = (GComponent)GetChildAt(3);
			m_redEmotionNode = (GComponent)GetChildAt(4);
			m_loser = (UI_PVPLoserNode)GetChildAt(5);
			// The winner display is a GLoader whose image can be set by url at runtime. The loser
			// uses the custom UI_PVPLoserNode, which the binder registers by a literal URL.
			m_winer = (GLoader)GetChildAt(6);
			m_getGoldNode = (UI_PVPGetGoldNode)GetChildAt(7);
			m_background1 = (GImage)GetChildAt(8);
			m_homeButton = (GButton)GetChildAt(9);
			m_areaButton = (GButton)GetChildAt(10);
			m_detailNode = (UI_GameOverDetailNode)GetChildAt(11);
			m_maskNode = (GGraph)GetChildAt(12);
			m_fullButton = (GButton)GetChildAt(13);
		}
	}
}
