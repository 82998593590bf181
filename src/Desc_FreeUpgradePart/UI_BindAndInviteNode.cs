/*
 * Typed handle on the Desc_FreeUpgradePart BindAndInviteNode component. CreateInstance gets it
 * from the package, and ConstructFromXML caches a status controller and twelve children into
 * fields by position: backgrounds, an icon loader, several text fields, a group, a level-up image
 * and a button.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FreeUpgradePart
{
    public class UI_BindAndInviteNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_titleBackground;
        public FairyGUI.GImage m_middleBackground;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GTextField m_tipsLabel;
        public FairyGUI.GTextField m_inviteText;
        public FairyGUI.GImage m_freeBackground;
        public FairyGUI.GTextField m_n17;
        public FairyGUI.GGroup m_freeText;
        public FairyGUI.GImage m_LvUpIcon;
        public FairyGUI.GButton m_facebookButton;
        public const string URL = "ui://ka0wfjckfjrb5";

        /// <summary>
        /// The cast needs BindAll in Desc_FreeUpgradePartBinder to have registered this type for
        /// URL first.
        /// </summary>
        public static UI_BindAndInviteNode CreateInstance()
        {
            return (UI_BindAndInviteNode)FairyGUI.UIPackage.CreateObject("Desc_FreeUpgradePart", "BindAndInviteNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Creates the children and the controller that all twelve GetChildAt calls below
            // depend on.
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_titleBackground = (FairyGUI.GComponent)this.GetChildAt(1);
            m_middleBackground = (FairyGUI.GImage)this.GetChildAt(2);
            m_icon = (FairyGUI.GLoader)this.GetChildAt(3);
            m_title = (FairyGUI.GTextField)this.GetChildAt(4);
            m_tipsLabel = (FairyGUI.GTextField)this.GetChildAt(5);
            m_inviteText = (FairyGUI.GTextField)this.GetChildAt(6);
            m_freeBackground = (FairyGUI.GImage)this.GetChildAt(7);
            m_n17 = (FairyGUI.GTextField)this.GetChildAt(8);
            // The group is read at index 9, right after the text field at index 8, and the image
            // and the button follow at 10 and 11.
            m_freeText = (FairyGUI.GGroup)this.GetChildAt(9);
            m_LvUpIcon = (FairyGUI.GImage)this.GetChildAt(10);
            m_facebookButton = (FairyGUI.GButton)this.GetChildAt(11);
        }
    }
}
