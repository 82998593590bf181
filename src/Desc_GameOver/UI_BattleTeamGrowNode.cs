/*
 * Binds the team growth panel embedded in UI_GameOverDetailNode. After the base XML parse it
 * stores, by child index, a divider image, the growth GList and two labels.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_BattleTeamGrowNode: GComponent
	{
		public GImage m_line;
		public GList m_growthListNode;
		public GTextField m_growtLabel;
		public GTextField m_tipsLabel;
		public const string URL = "ui://xlf6vswhh53124";

		public UI_BattleTeamGrowNode()
		{
		}

		public static UI_BattleTeamGrowNode CreateInstance()
		{
			return (UI_BattleTeamGrowNode)UIPackage.CreateObject("Desc_GameOver", "BattleTeamGrowNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_line = (GImage)GetChildAt(0);
			m_growthListNode = (GList)GetChildAt(1);
			m_growtLabel = (GTextField)GetChildAt(2);
			m_tipsLabel = (GTextField)GetChildAt(3);
		}
	}
}
