/*
 * Wraps the daily PVP goal avatar: two controllers and seven children, namely an avatar button, a
 * rank icon and label, a score icon, label and group, and a name label, all bound by index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_DailyPVPGoalAvatarNode : GComponent
    {
        public Controller m_status;

        public Controller m_state;

        public GButton m_AvatarNode;

        public GImage m_RankIcon;

        public GTextField m_RankLabel;

        public GImage m_ScoreIcon;

        public GTextField m_ScoreLabel;

        public GGroup m_ScoreNode;

        public GTextField m_NameLabel;
        public const string URL = "ui://x4mpde7cuimg5e";

        public static UI_DailyPVPGoalAvatarNode CreateInstance()
        {
            return (UI_DailyPVPGoalAvatarNode)UIPackage.CreateObject("AttackUI", "DailyPVPGoalAvatarNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are bound separately from children, so the package must keep status at
            // index 0 and state at index 1.
            m_status = GetControllerAt(0);
            m_state = GetControllerAt(1);
            m_AvatarNode = (GButton)GetChildAt(0);
            m_RankIcon = (GImage)GetChildAt(1);
            m_RankLabel = (GTextField)GetChildAt(2);
            m_ScoreIcon = (GImage)GetChildAt(3);
            m_ScoreLabel = (GTextField)GetChildAt(4);
            // A GGroup is itself a child, so it sits at index 5, between the score label and the
            // name label.
            m_ScoreNode = (GGroup)GetChildAt(5);
            m_NameLabel = (GTextField)GetChildAt(6);
        }
    }
}
