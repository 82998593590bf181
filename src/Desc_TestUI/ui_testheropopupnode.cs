/*
 * Test popup component exposing a background, a title label, a close button and a hero list, bound
 * by positions 0 to 3 once FairyGUI has built it from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestHeroPopupNode : GComponent
    {
        public GImage m_background;
        public GTextField m_titleLabel;
        public GButton m_closeButton;
        public GList m_heroListNode;
        public const string URL = "ui://rflanoih88b556";

        public UI_TestHeroPopupNode()
        {
        }

        public static UI_TestHeroPopupNode CreateInstance()
        {
            return (UI_TestHeroPopupNode)UIPackage.CreateObject("Desc_TestUI", "TestHeroPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // The fields stay null until ConstructFromXML runs, so reading them on an object from
            // the bare constructor yields null.
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_titleLabel = (GTextField)this.GetChildAt(1);
            this.m_closeButton = (GButton)this.GetChildAt(2);
            this.m_heroListNode = (GList)this.GetChildAt(3);
        }
    }
}
