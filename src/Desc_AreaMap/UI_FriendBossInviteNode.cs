/*
 * Binds the FriendBossInviteNode item of Desc_AreaMap. After base construction, ConstructFromXML
 * stores eight children by index and reads no controllers. These include a nested
 * UI_FriendBossRewardNode, a nested UI_FriendInviteListNode and an invite-all button, together
 * with effect, background and title parts.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInviteNode : GComponent
    {
        public GImage m_effect1;
        public UI_FriendBossRewardNode m_rewardNode;
        public GImage m_effect2;
        public GImage m_invitebBackground;
        public GComponent m_titleBg;
        public GTextField m_titleLabel;
        public UI_FriendInviteListNode m_listNode;
        public GButton m_inviteAllButton;
        public const string URL = "ui://xdp1cklcq4c646";

        public static UI_FriendBossInviteNode CreateInstance()
        {
            return (UI_FriendBossInviteNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInviteNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The two effect images sit at 0 and 2, with the reward node at 1 between them. In
            // default draw order the reward node is therefore above m_effect1 and below m_effect2.
            m_effect1 = (GImage)GetChildAt(0);
            m_rewardNode = (UI_FriendBossRewardNode)GetChildAt(1);
            m_effect2 = (GImage)GetChildAt(2);
            m_invitebBackground = (GImage)GetChildAt(3);
            m_titleBg = (GComponent)GetChildAt(4);
            m_titleLabel = (GTextField)GetChildAt(5);
            m_listNode = (UI_FriendInviteListNode)GetChildAt(6);
            m_inviteAllButton = (GButton)GetChildAt(7);
        }
    }
}
