/*
 * Binds the FriendBossInfoRewardNode item. After base construction, ConstructFromXML stores
 * controller 0 as m_status and eleven children by index. These include a ribbon title component,
 * several text fields, a group, and two reward lists that other code fills.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInfoRewardNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GComponent m_ribbonTitleBg;
        public GImage m_stageDetailBackground3;
        public GTextField m_titleLabel;
        public GTextField m_titleLabel1;
        public GList m_rewards;
        public GList m_assistRewards;
        public GTextField m_titleLabel2;
        public GTextField m_countLabel;
        public GGroup m_titleGrounp;
        public GTextField m_tipsLabel;
        public const string URL = "ui://xdp1cklcwvmf4k";

        public static UI_FriendBossInfoRewardNode CreateInstance()
        {
            return (UI_FriendBossInfoRewardNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInfoRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The single controller, at index 0, counted apart from the children below.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_ribbonTitleBg = (GComponent)GetChildAt(1);
            m_stageDetailBackground3 = (GImage)GetChildAt(2);
            m_titleLabel = (GTextField)GetChildAt(3);
            m_titleLabel1 = (GTextField)GetChildAt(4);
            // m_rewards and m_assistRewards are two separate GList children, 5 and 6. Items added
            // to one do not appear in the other.
            m_rewards = (GList)GetChildAt(5);
            m_assistRewards = (GList)GetChildAt(6);
            m_titleLabel2 = (GTextField)GetChildAt(7);
            m_countLabel = (GTextField)GetChildAt(8);
            m_titleGrounp = (GGroup)GetChildAt(9);
            // m_tipsLabel comes last, at 10, after the group at 9.
            m_tipsLabel = (GTextField)GetChildAt(10);
        }
    }
}
