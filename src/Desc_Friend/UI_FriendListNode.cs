/*
 * Typed handle on the Desc_Friend FriendListNode component that caches a status controller and
 * eight children: a nested list node, a count background and label, a settings button, two tips
 * text fields, an add-friend button and a group.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendListNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public UI_FriendMaskListNode m_list;
        public FairyGUI.GImage m_countBackground;
        public FairyGUI.GTextField m_countLabel;
        public UI_FriendSettingButton m_settingButton;
        public FairyGUI.GTextField m_tipsLabel1;
        public FairyGUI.GTextField m_tipsLabel3;
        public FairyGUI.GButton m_addFriendButton;
        public FairyGUI.GGroup m_group;
        public const string URL = "ui://xxwn4js47oqab";

        public static UI_FriendListNode CreateInstance()
        {
            // The binder registers FriendListNode for URL, so this cast needs that type to be this
            // class or to derive from it.
            return (UI_FriendListNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            // Index 0 is cast to UI_FriendMaskListNode, the class the binder maps to a literal
            // URL.
            m_list = (UI_FriendMaskListNode)this.GetChildAt(0);
            m_countBackground = (FairyGUI.GImage)this.GetChildAt(1);
            m_countLabel = (FairyGUI.GTextField)this.GetChildAt(2);
            m_settingButton = (UI_FriendSettingButton)this.GetChildAt(3);
            m_tipsLabel1 = (FairyGUI.GTextField)this.GetChildAt(4);
            m_tipsLabel3 = (FairyGUI.GTextField)this.GetChildAt(5);
            m_addFriendButton = (FairyGUI.GButton)this.GetChildAt(6);
            m_group = (FairyGUI.GGroup)this.GetChildAt(7);
        }
    }
}
