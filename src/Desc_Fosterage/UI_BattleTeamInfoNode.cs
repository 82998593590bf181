/*
 * Wraps the battle team info panel in a typed class. CreateInstance builds it from the package.
 * ConstructFromXML caches its title images and label, then three team rows with separator images
 * between them, all by child index.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_BattleTeamInfoNode : GComponent
    {
        public GImage m_background;
        public GImage m_titleBg;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_titleShadow;
        public GTextField m_titleLabel;
        public UI_TeamNode m_team1;
        public GImage m_line1;
        public UI_TeamNode m_team2;
        public GImage m_line2;
        public UI_TeamNode m_team3;

        /// <summary>
        /// Desc_FosterageBinder maps this URL to BattleTeamInfoNode, so the cast in CreateInstance
        /// needs that type to be assignable to UI_BattleTeamInfoNode.
        /// </summary>
        public const string URL = "ui://za25eug3tcps7";

        public static UI_BattleTeamInfoNode CreateInstance()
        {
            return (UI_BattleTeamInfoNode)UIPackage.CreateObject("Desc_Fosterage", "BattleTeamInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_titleBg = (GImage)GetChildAt(1);
            m_n2 = (GImage)GetChildAt(2);
            m_n3 = (GImage)GetChildAt(3);
            m_titleShadow = (GImage)GetChildAt(4);
            m_titleLabel = (GTextField)GetChildAt(5);
            // The team rows are at indexes 6, 8 and 10, with separator lines at 7 and 9. Each
            // row's item must be built as a type castable to UI_TeamNode.
            m_team1 = (UI_TeamNode)GetChildAt(6);
            m_line1 = (GImage)GetChildAt(7);
            m_team2 = (UI_TeamNode)GetChildAt(8);
            m_line2 = (GImage)GetChildAt(9);
            // The last lookup reads index 10, so the component needs at least eleven children.
            m_team3 = (UI_TeamNode)GetChildAt(10);
        }
    }
}
