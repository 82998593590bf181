/*
 * Typed handle on the Desc_Friend FriendBossInfoNode component. ConstructFromXML caches an
 * isKilled controller, a health progress bar, three text fields and a GLabel at index 3, all by
 * position.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Friend
{
    public class UI_FriendBossInfoNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_isKilled;
        public FairyGUI.GProgressBar m_healthBar;
        public FairyGUI.GTextField m_timeLabel;
        public FairyGUI.GTextField m_killLabel;
        public FairyGUI.GLabel m_bossIcon;
        public FairyGUI.GTextField m_stageLabel;
        public const string URL = "ui://xxwn4js4o52p14";

        public static UI_FriendBossInfoNode CreateInstance()
        {
            // Desc_FriendBinder registers this same class for URL, so the cast succeeds once
            // BindAll has run.
            return (UI_FriendBossInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Friend", "FriendBossInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Read from the controller list, independent of child index 0 below.
            m_isKilled = this.GetControllerAt(0);
            m_healthBar = (FairyGUI.GProgressBar)this.GetChildAt(0);
            m_timeLabel = (FairyGUI.GTextField)this.GetChildAt(1);
            m_killLabel = (FairyGUI.GTextField)this.GetChildAt(2);
            m_bossIcon = (FairyGUI.GLabel)this.GetChildAt(3);
            m_stageLabel = (FairyGUI.GTextField)this.GetChildAt(4);
        }
    }
}
