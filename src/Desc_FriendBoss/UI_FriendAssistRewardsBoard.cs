/*
 * Typed view over the assist rewards board: a background, a box icon, a title, a reward list and
 * two rule rows, bound by child index when FairyGUI constructs it.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendAssistRewardsBoard : GComponent
    {
        public GImage m_background;
        public GImage m_boxIcon;
        public GTextField m_titleLabel;
        public GList m_rewardList;
        public UI_RuleCellNode m_ruleLabel1;
        public UI_RuleCellNode m_ruleLabel2;
        public const string URL = "ui://0qndkxbi11td42f";

        public UI_FriendAssistRewardsBoard() { }
        public static UI_FriendAssistRewardsBoard CreateInstance()
        {
            return (UI_FriendAssistRewardsBoard)UIPackage.CreateObject("Desc_FriendBoss", "FriendAssistRewardsBoard");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_boxIcon = (GImage)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            m_rewardList = (GList)GetChildAt(3);
            // Both rule rows are nested UI_RuleCellNode components, so these casts need that class
            // registered before the board is built. The two rows differ only by index, 4 and 5.
            m_ruleLabel1 = (UI_RuleCellNode)GetChildAt(4);
            m_ruleLabel2 = (UI_RuleCellNode)GetChildAt(5);
        }
    }
}
