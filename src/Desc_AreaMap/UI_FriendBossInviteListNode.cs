/*
 * Binds the FriendBossInviteListNode item. ConstructFromXML, after base construction, stores a
 * nested UI_FriendMaskInviteListNode at child 0 and an invite-all button at child 1.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInviteListNode : GComponent
    {
        public UI_FriendMaskInviteListNode m_listNode;
        public GButton m_inviteAllButton;
        public const string URL = "ui://xdp1cklcg4t32a";

        public static UI_FriendBossInviteListNode CreateInstance()
        {
            return (UI_FriendBossInviteListNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInviteListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This cast needs the child at 0 to be built as UI_FriendMaskInviteListNode.
            m_listNode = (UI_FriendMaskInviteListNode)GetChildAt(0);
            m_inviteAllButton = (GButton)GetChildAt(1);
        }
    }
}
