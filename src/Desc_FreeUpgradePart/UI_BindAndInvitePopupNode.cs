/*
 * Popup wrapper in Desc_FreeUpgradePart that holds one BindAndInviteNode and a close button, with
 * its own status controller apart from the one in the inner node.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FreeUpgradePart
{
    public class UI_BindAndInvitePopupNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public UI_BindAndInviteNode m_node;
        public FairyGUI.GButton m_closeButton;
        public const string URL = "ui://ka0wfjckh5zr0";

        public static UI_BindAndInvitePopupNode CreateInstance()
        {
            return (UI_BindAndInvitePopupNode)FairyGUI.UIPackage.CreateObject("Desc_FreeUpgradePart", "BindAndInvitePopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            // Child 0 has to be built as UI_BindAndInviteNode, which the package binder arranges
            // by registering that URL.
            m_node = (UI_BindAndInviteNode)this.GetChildAt(0);
            m_closeButton = (FairyGUI.GButton)this.GetChildAt(1);
        }
    }
}
