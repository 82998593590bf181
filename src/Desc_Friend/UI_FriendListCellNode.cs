/*
 * Typed handle on the Desc_Friend friend list cell. ConstructFromXML caches three controllers
 * (edit mode, donate, accept) and six children, including nested claim and donate buttons of their
 * generated classes.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendListCellNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_isEditMode;
        public FairyGUI.Controller m_canDonate;
        public FairyGUI.Controller m_canAccept;
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_headInfo;
        public UI_FriendClaimButton m_claimButton;
        public FairyGUI.GButton m_deleteButton;
        public UI_FriendDonateButton m_donateButton;
        public FairyGUI.GTextField m_latestLoginLabel;
        public const string URL = "ui://xxwn4js47oqac";

        public static UI_FriendListCellNode CreateInstance()
        {
            // The binder maps URL to FriendListCellNode, so the cast holds only if that type is
            // this class or derives from it.
            return (UI_FriendListCellNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendListCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_isEditMode = this.GetControllerAt(0);
            m_canDonate = this.GetControllerAt(1);
            m_canAccept = this.GetControllerAt(2);
            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_headInfo = (FairyGUI.GComponent)this.GetChildAt(1);
            // Indices 2 and 4 are cast to generated button classes, which works because the binder
            // registers those same classes for their URLs.
            m_claimButton = (UI_FriendClaimButton)this.GetChildAt(2);
            m_deleteButton = (FairyGUI.GButton)this.GetChildAt(3);
            m_donateButton = (UI_FriendDonateButton)this.GetChildAt(4);
            m_latestLoginLabel = (FairyGUI.GTextField)this.GetChildAt(5);
        }
    }
}
