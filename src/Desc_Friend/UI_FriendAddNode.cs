/*
 * Typed handle on the Desc_Friend FriendAddNode component that caches its search background,
 * search node, invite button and search container by child index.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendAddNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage m_searchBg;
        public FairyGUI.GComponent m_searchNode;
        public FairyGUI.GButton m_inviteButton;
        public FairyGUI.GComponent m_searchContainer;
        public const string URL = "ui://xxwn4js4g9xlo";

        public static UI_FriendAddNode CreateInstance()
        {
            // Desc_FriendBinder maps URL to FriendAddNode rather than this class, so the cast
            // holds only if that type derives from this one.
            return (UI_FriendAddNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendAddNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_searchBg = (FairyGUI.GImage)this.GetChildAt(0);
            m_searchNode = (FairyGUI.GComponent)this.GetChildAt(1);
            m_inviteButton = (FairyGUI.GButton)this.GetChildAt(2);
            m_searchContainer = (FairyGUI.GComponent)this.GetChildAt(3);
        }
    }
}
