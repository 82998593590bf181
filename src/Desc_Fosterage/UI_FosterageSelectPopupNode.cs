/*
 * Typed handle on a Desc_Fosterage package component. CreateInstance asks the package for it, and
 * ConstructFromXML stores its first controller and its eight children into fields by their
 * position in the child list.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_FosterageSelectPopupNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GImage m_titleBg;
        public FairyGUI.GImage m_n3;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GButton m_closeButton;
        public FairyGUI.GButton m_confirmButton;
        public FairyGUI.GList m_list;
        public FairyGUI.GTextField m_n9;
        public const string URL = "ui://za25eug3tcpsk";

        /// <summary>
        /// The cast succeeds only if this class was registered as the extension for URL before the
        /// call, and throws otherwise.
        /// </summary>
        public static UI_FosterageSelectPopupNode CreateInstance()
        {
            return (UI_FosterageSelectPopupNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "FosterageSelectPopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call builds the children and controllers, so it has to come before the
            // index lookups below.
            base.ConstructFromXML(xml);

            m_status = this.GetControllerAt(0);
            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_titleBg = (FairyGUI.GImage)this.GetChildAt(1);
            m_n3 = (FairyGUI.GImage)this.GetChildAt(2);
            m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(3);
            m_closeButton = (FairyGUI.GButton)this.GetChildAt(4);
            m_confirmButton = (FairyGUI.GButton)this.GetChildAt(5);
            m_list = (FairyGUI.GList)this.GetChildAt(6);
            m_n9 = (FairyGUI.GTextField)this.GetChildAt(7);
        }
    }
}
