/*
 * Extends GButton for FriendBossHelpListNode. ConstructFromXML binds controller 0 as m_status and
 * five children at indexes 0 to 4: two text fields, a nested UI_FriendHelpListNode, a tips image
 * and a tips text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossHelpListNode : GButton
    {
        public Controller m_status;
        public GTextField m_noFriendLabel;
        public GTextField m_inviteFriendLabel;
        public UI_FriendHelpListNode m_listNode;
        public GImage m_tipsBg;
        public GTextField m_tipsLabel;
        public const string URL = "ui://xdp1cklcg4t324";

        public static UI_FriendBossHelpListNode CreateInstance()
        {
            return (UI_FriendBossHelpListNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossHelpListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_noFriendLabel = (GTextField)GetChildAt(0);
            m_inviteFriendLabel = (GTextField)GetChildAt(1);
            // UI_FriendHelpListNode must be the class built for child 2, or this cast throws.
            m_listNode = (UI_FriendHelpListNode)GetChildAt(2);
            m_tipsBg = (GImage)GetChildAt(3);
            m_tipsLabel = (GTextField)GetChildAt(4);
        }
    }
}
