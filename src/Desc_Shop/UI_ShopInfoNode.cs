/*
 * Binds the shop information panel. Once FairyGUI builds it, ConstructFromXML copies one
 * controller and eleven children into typed fields, so other code can set texts, switch m_status
 * and use m_okButton without looking children up.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Shop
{
    public class UI_ShopInfoNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GComponent m_background1;
        public GTextField m_titleLabel;
        public GTextField m_contentLabel;
        public GButton m_okButton;
        public GTextField m_title1;
        public GComponent m_grade1;
        public GImage m_waveIcon;
        public GComponent m_grade2;
        public GTextField m_title2;
        public GGroup m_grade;
        public const string URL = "ui://u5an8lfkjdhs10";

        public static UI_ShopInfoNode CreateInstance()
        {
            // Requires the ShopInfoNode item to be registered to this type, or the cast fails.
            return (UI_ShopInfoNode)UIPackage.CreateObject("Desc_Shop", "ShopInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // Each cast assumes the element at that position has the matching type. If the editor
            // changes the order or type, InvalidCastException is thrown here while the component
            // is being built.
            m_background = (GImage)GetChildAt(0);
            m_background1 = (GComponent)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            m_contentLabel = (GTextField)GetChildAt(3);
            m_okButton = (GButton)GetChildAt(4);
            m_title1 = (GTextField)GetChildAt(5);
            m_grade1 = (GComponent)GetChildAt(6);
            m_waveIcon = (GImage)GetChildAt(7);
            m_grade2 = (GComponent)GetChildAt(8);
            m_title2 = (GTextField)GetChildAt(9);
            m_grade = (GGroup)GetChildAt(10);
        }
    }
}
