/*
 * Test component exposing four graph shapes named m_white, m_black, m_red and m_lv, bound to child
 * indices 0 to 3 once constructed from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestUINode2 : GComponent
    {
        public GGraph m_white;
        public GGraph m_black;
        public GGraph m_red;
        public GGraph m_lv;
        public const string URL = "ui://rflanoihg1jn54";

        public UI_TestUINode2()
        {
        }

        public static UI_TestUINode2 CreateInstance()
        {
            return (UI_TestUINode2)UIPackage.CreateObject("Desc_TestUI", "TestUINode2");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must come before the lookups below, since the base call is what creates the
            // children.
            base.ConstructFromXML(xml);
            
            this.m_white = (GGraph)this.GetChildAt(0);
            this.m_black = (GGraph)this.GetChildAt(1);
            this.m_red = (GGraph)this.GetChildAt(2);
            this.m_lv = (GGraph)this.GetChildAt(3);
        }
    }
}
