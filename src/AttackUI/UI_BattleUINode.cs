/*
 * Binds the battle HUD: one controller for skill box positions and seventeen children for fuel,
 * settings, gold, score, skill boxes, friend and PVP info, events, buffs, ship skill, buff
 * selection and waves. Each child is found by its index and cast to a node class, so those items
 * need matching extension classes registered before this component is constructed.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BattleUINode : GComponent
    {
        public Controller m_skillBoxPositionStatus;

        public UI_FuelNode m_fuleNode;

        public UI_SettingButton m_settingButton;

        public UI_GoldNode m_goldNode;

        public UI_ScoreNode m_scoreNode;

        public UI_HeroSkillBoxSprite m_heroSkillBox;

        public UI_ItemBoxSprite m_itemSkillBox;

        public UI_AttackBoxSprite m_attackSkillBox;

        public UI_FriendBloodNode m_friendBloodNode;

        public UI_FriendTipsNode m_friendTipsNode;

        public UI_PVPRankNode m_pvpRankNode;

        public GImage m_PVPTimeNode;

        public UI_EventNode m_eventNode;

        public UI_BuffNode m_buffNode;

        public UI_EventRewardNode m_eventRewardNode;

        public UI_ShipBoxSprite m_shipSkillBox;

        public UI_BuffSelectNode m_buffSelectNode;

        public UI_WaveNode m_waveNode;
        public const string URL = "ui://x4mpde7cq2p11b";

        public static UI_BattleUINode CreateInstance()
        {
            return (UI_BattleUINode)UIPackage.CreateObject("AttackUI", "BattleUINode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are indexed separately from children, so controller 0 and child 0 are
            // different objects.
            m_skillBoxPositionStatus = GetControllerAt(0);
            // Children 0 to 16 must stay in this order in the package; inserting or moving one
            // shifts every later index and breaks the casts that follow.
            m_fuleNode = (UI_FuelNode)GetChildAt(0);
            m_settingButton = (UI_SettingButton)GetChildAt(1);
            m_goldNode = (UI_GoldNode)GetChildAt(2);
            m_scoreNode = (UI_ScoreNode)GetChildAt(3);
            m_heroSkillBox = (UI_HeroSkillBoxSprite)GetChildAt(4);
            m_itemSkillBox = (UI_ItemBoxSprite)GetChildAt(5);
            m_attackSkillBox = (UI_AttackBoxSprite)GetChildAt(6);
            m_friendBloodNode = (UI_FriendBloodNode)GetChildAt(7);
            m_friendTipsNode = (UI_FriendTipsNode)GetChildAt(8);
            m_pvpRankNode = (UI_PVPRankNode)GetChildAt(9);
            // Child 10 is a plain image, not a node class, so it needs no extension.
            m_PVPTimeNode = (GImage)GetChildAt(10);
            m_eventNode = (UI_EventNode)GetChildAt(11);
            m_buffNode = (UI_BuffNode)GetChildAt(12);
            m_eventRewardNode = (UI_EventRewardNode)GetChildAt(13);
            m_shipSkillBox = (UI_ShipBoxSprite)GetChildAt(14);
            m_buffSelectNode = (UI_BuffSelectNode)GetChildAt(15);
            m_waveNode = (UI_WaveNode)GetChildAt(16);
        }
    }
}
