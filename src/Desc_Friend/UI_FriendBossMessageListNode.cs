/*
 * Typed handle on the Desc_Friend message list component that caches its GList at child index 0
 * and a GGraph at index 1.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendBossMessageListNode : FairyGUI.GComponent
    {
        public FairyGUI.GList m_list;
        public FairyGUI.GGraph m_n1;
        public const string URL = "ui://xxwn4js4omhg1e";

        public static UI_FriendBossMessageListNode CreateInstance()
        {
            // Desc_FriendBinder registers this exact class for URL, so the cast holds once BindAll
            // has run.
            return (UI_FriendBossMessageListNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendBossMessageListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_list = (FairyGUI.GList)this.GetChildAt(0);
            m_n1 = (FairyGUI.GGraph)this.GetChildAt(1);
        }
    }
}
