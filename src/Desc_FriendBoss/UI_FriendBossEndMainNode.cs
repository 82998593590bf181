/*
 * Typed view over the boss end screen: a status controller and 21 children, each bound to a field
 * by its child index. The children cover background art, home and area buttons, score and
 * best-score labels, a reward list, a growth list, a progress bar list and two TempNode graphs.
 * The nested UI_EndProgressBarListNode and UI_MultifunctionBigButton must already be registered
 * with the factory, so Desc_FriendBossBinder.BindAll has to run before this node is created.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendBossEndMainNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GComponent m_toothedSaNode;
        public GTextField m_newRecord;
        public GButton m_homeButton;
        public GButton m_areaButton;
        public GGraph m_newRecordParticleNode2;
        public GTextField m_bestLabel;
        public GTextField m_bestScoreLabel;
        public GTextField m_score;
        public GTextField m_scoreLabel;
        public GImage m_GrabBg;
        public GImage m_progressBarBg;
        public GTextField m_grabLabel;
        public GList m_rewardList;
        public GTextField m_upgradeLabel;
        public UI_MultifunctionBigButton m_askForHelpButton;
        public GList m_growthListNode;
        public UI_EndProgressBarListNode m_progressList;
        public GImage m_scoreArrow;
        public GGraph m_rewardListTempNode;
        public GGraph m_growthListTempNode;
        public const string URL = "ui://0qndkxbiaq8b9";

        public UI_FriendBossEndMainNode() { }
        public static UI_FriendBossEndMainNode CreateInstance()
        {
            return (UI_FriendBossEndMainNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossEndMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_toothedSaNode = (GComponent)GetChildAt(1);
            m_newRecord = (GTextField)GetChildAt(2);
            m_homeButton = (GButton)GetChildAt(3);
            m_areaButton = (GButton)GetChildAt(4);
            m_newRecordParticleNode2 = (GGraph)GetChildAt(5);
            m_bestLabel = (GTextField)GetChildAt(6);
            m_bestScoreLabel = (GTextField)GetChildAt(7);
            m_score = (GTextField)GetChildAt(8);
            m_scoreLabel = (GTextField)GetChildAt(9);
            // Indices run without gaps from 0 to 20, so adding, removing or reordering any child
            // in the editor shifts every later index and breaks the casts from that point on.
            m_GrabBg = (GImage)GetChildAt(10);
            m_progressBarBg = (GImage)GetChildAt(11);
            m_grabLabel = (GTextField)GetChildAt(12);
            m_rewardList = (GList)GetChildAt(13);
            m_upgradeLabel = (GTextField)GetChildAt(14);
            m_askForHelpButton = (UI_MultifunctionBigButton)GetChildAt(15);
            m_growthListNode = (GList)GetChildAt(16);
            // The only custom-typed children are index 15, a UI_MultifunctionBigButton, and this
            // UI_EndProgressBarListNode; every other child is cast to a built-in FairyGUI type.
            m_progressList = (UI_EndProgressBarListNode)GetChildAt(17);
            m_scoreArrow = (GImage)GetChildAt(18);
            m_rewardListTempNode = (GGraph)GetChildAt(19);
            m_growthListTempNode = (GGraph)GetChildAt(20);
        }
    }
}
