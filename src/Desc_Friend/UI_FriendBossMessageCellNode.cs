/*
 * Typed handle on the Desc_Friend boss message cell component. CreateInstance gets it from the
 * package, and ConstructFromXML caches a status controller, a hasNew controller and sixteen
 * children, among them claim and accept buttons, an avatar button, name and time text fields and
 * three GGroup entries at indices 8, 11 and 15.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendBossMessageCellNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.Controller m_hasNew;
        public FairyGUI.GImage m_background;
        public FairyGUI.GTextField m_messageLabel;
        public FairyGUI.GButton m_claimButton;
        public FairyGUI.GButton m_acceptButton;
        public FairyGUI.GButton m_avatar;
        public FairyGUI.GImage m_icon;
        public FairyGUI.GTextField m_nameLabel;
        public FairyGUI.GComponent m_newLabel;
        public FairyGUI.GGroup m_nameGrounp;
        public FairyGUI.GTextField m_timeTitleLabel;
        public FairyGUI.GTextField m_timeLabel;
        public FairyGUI.GGroup m_timeGrounp;
        public FairyGUI.GImage m_labelBg;
        public FairyGUI.GTextField m_claimLabel;
        public FairyGUI.GTextField m_helpLabel;
        public FairyGUI.GGroup m_labeGrounp;
        public const string URL = "ui://xxwn4js4o52p13";

        public static UI_FriendBossMessageCellNode CreateInstance()
        {
            // Desc_FriendBinder maps URL to FriendBossMessageCellNode, so this cast works only
            // when that type is this class or derives from it.
            return (UI_FriendBossMessageCellNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendBossMessageCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Creates both controllers and all sixteen children before the lookups; GetChildAt
            // throws if there are fewer than sixteen children.
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            m_hasNew = this.GetControllerAt(1);
            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_messageLabel = (FairyGUI.GTextField)this.GetChildAt(1);
            m_claimButton = (FairyGUI.GButton)this.GetChildAt(2);
            m_acceptButton = (FairyGUI.GButton)this.GetChildAt(3);
            m_avatar = (FairyGUI.GButton)this.GetChildAt(4);
            m_icon = (FairyGUI.GImage)this.GetChildAt(5);
            m_nameLabel = (FairyGUI.GTextField)this.GetChildAt(6);
            m_newLabel = (FairyGUI.GComponent)this.GetChildAt(7);
            // Groups are entries in the same child list, so they take their own indices between
            // the other elements.
            m_nameGrounp = (FairyGUI.GGroup)this.GetChildAt(8);
            m_timeTitleLabel = (FairyGUI.GTextField)this.GetChildAt(9);
            m_timeLabel = (FairyGUI.GTextField)this.GetChildAt(10);
            m_timeGrounp = (FairyGUI.GGroup)this.GetChildAt(11);
            m_labelBg = (FairyGUI.GImage)this.GetChildAt(12);
            m_claimLabel = (FairyGUI.GTextField)this.GetChildAt(13);
            m_helpLabel = (FairyGUI.GTextField)this.GetChildAt(14);
            m_labeGrounp = (FairyGUI.GGroup)this.GetChildAt(15);
        }
    }
}
