/*
 * Typed view over the boss add-friend popup: a status controller, background and title art, a
 * rewards board, a friends section, an invite-all button, an add button, a main group and a close
 * button. Four of its children are custom classes from this namespace. The binder must have
 * registered them before this node is created, or ConstructFromXML throws on the first failing
 * cast.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendBossAddFriendMainNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GImage m_alerTitleNode;
        public GTextField m_titleLabel;
        public UI_FriendAssistRewardsBoard m_rewardBoard;
        public UI_FriendsBossFriends m_friendsNode;
        public UI_MultifunctionBigButton m_inviteAllButton;
        public UI_AddButton m_addButton;
        public GGroup m_mainGrounp;
        public GButton m_closeButton;
        public const string URL = "ui://0qndkxbi11td42c";

        public UI_FriendBossAddFriendMainNode() { }
        public static UI_FriendBossAddFriendMainNode CreateInstance()
        {
            return (UI_FriendBossAddFriendMainNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossAddFriendMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_alerTitleNode = (GImage)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            m_rewardBoard = (UI_FriendAssistRewardsBoard)GetChildAt(3);
            m_friendsNode = (UI_FriendsBossFriends)GetChildAt(4);
            m_inviteAllButton = (UI_MultifunctionBigButton)GetChildAt(5);
            m_addButton = (UI_AddButton)GetChildAt(6);
            // The group sits at index 7, after the children it groups, and the close button is
            // last at index 8.
            m_mainGrounp = (GGroup)GetChildAt(7);
            m_closeButton = (GButton)GetChildAt(8);
        }
    }
}
