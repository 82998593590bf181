/*
 * Typed handle on the Desc_Fosterage PlayerInfoNode component. CreateInstance gets it from the
 * package, then ConstructFromXML binds its ten children, from the title background through the
 * last-login text, to fields in child-list order.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_PlayerInfoNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage m_titleBg;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GImage m_background;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GImage m_n4;
        public FairyGUI.GImage m_n5;
        public FairyGUI.GImage m_n6;
        public FairyGUI.GButton m_avatarNode;
        public FairyGUI.GTextField m_nameLabel;
        public FairyGUI.GTextField m_lastLoginLabel;
        public const string URL = "ui://za25eug3tcps5";

        /// <summary>
        /// Casts the package object to this class, which throws unless this type was registered for
        /// URL beforehand.
        /// </summary>
        public static UI_PlayerInfoNode CreateInstance()
        {
            return (UI_PlayerInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "PlayerInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Runs first so that the ten children exist; GetChildAt throws if the component has
            // fewer than ten.
            base.ConstructFromXML(xml);

            m_titleBg = (FairyGUI.GImage)this.GetChildAt(0);
            m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(1);
            m_background = (FairyGUI.GImage)this.GetChildAt(2);
            m_n3 = (FairyGUI.GImage)this.GetChildAt(3);
            m_n4 = (FairyGUI.GImage)this.GetChildAt(4);
            m_n5 = (FairyGUI.GImage)this.GetChildAt(5);
            m_n6 = (FairyGUI.GImage)this.GetChildAt(6);
            m_avatarNode = (FairyGUI.GButton)this.GetChildAt(7);
            m_nameLabel = (FairyGUI.GTextField)this.GetChildAt(8);
            m_lastLoginLabel = (FairyGUI.GTextField)this.GetChildAt(9);
        }
    }
}
