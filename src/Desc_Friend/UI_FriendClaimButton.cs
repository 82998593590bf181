/*
 * Typed handle on the Desc_Friend FriendClaimButton, a GButton subclass that caches a button
 * controller and seven children by index: four images, a title text field, an icon loader and
 * another text field.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendClaimButton : FairyGUI.GButton
    {
        public FairyGUI.Controller m_button;
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n2;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_n7;
        public const string URL = "ui://xxwn4js47oqad";

        public static UI_FriendClaimButton CreateInstance()
        {
            // Desc_FriendBinder registers this class for URL, so this cast succeeds after BindAll.
            return (UI_FriendClaimButton)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendClaimButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The base GButton setup runs first and creates this controller together with the
            // children indexed below.
            m_button = this.GetControllerAt(0);
            m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            m_n2 = (FairyGUI.GImage)this.GetChildAt(1);
            m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            m_n4 = (FairyGUI.GImage)this.GetChildAt(3);
            m_title = (FairyGUI.GTextField)this.GetChildAt(4);
            m_icon = (FairyGUI.GLoader)this.GetChildAt(5);
            m_n7 = (FairyGUI.GTextField)this.GetChildAt(6);
        }
    }
}
