/*
 * Binds the shop refresh panel. After the base class builds the children, ConstructFromXML stores
 * one controller and seven children in typed fields for other code to fill and wire, including two
 * time text fields and a close button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Shop
{
    public class UI_ShopRefreshNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GImage m_background1;
        public GTextField m_titleLabel;
        public GButton m_closeButton;
        public GTextField m_contentLabel;
        public GTextField m_timeText;
        public GTextField m_timeLabel;
        public const string URL = "ui://u5an8lfkjdhs16";

        public static UI_ShopRefreshNode CreateInstance()
        {
            return (UI_ShopRefreshNode)UIPackage.CreateObject("Desc_Shop", "ShopRefreshNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_background1 = (GImage)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            // This is the panel's one button, and this class attaches no handler to it.
            m_closeButton = (GButton)GetChildAt(3);
            m_contentLabel = (GTextField)GetChildAt(4);
            m_timeText = (GTextField)GetChildAt(5);
            m_timeLabel = (GTextField)GetChildAt(6);
        }
    }
}
