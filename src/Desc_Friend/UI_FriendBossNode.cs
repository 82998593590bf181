/*
 * Typed handle on the Desc_Friend FriendBossNode component that caches a tab controller, a tab
 * background, a sub-tab button and a nested message node.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendBossNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_tab;
        public FairyGUI.GImage m_tabBackground;
        public UI_FriendSubTabButton m_friendBossTabButton;
        public UI_FriendBossMessageNode m_friendBossMessageNode;
        public const string URL = "ui://xxwn4js4i1m9w";

        public static UI_FriendBossNode CreateInstance()
        {
            return (UI_FriendBossNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendBossNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_tab = this.GetControllerAt(0);
            m_tabBackground = (FairyGUI.GImage)this.GetChildAt(0);
            m_friendBossTabButton = (UI_FriendSubTabButton)this.GetChildAt(1);
            // The binder maps the message node's URL to FriendBossMessageNode, so that type has to
            // derive from UI_FriendBossMessageNode for the cast at index 2 to succeed.
            m_friendBossMessageNode = (UI_FriendBossMessageNode)this.GetChildAt(2);
        }
    }
}
