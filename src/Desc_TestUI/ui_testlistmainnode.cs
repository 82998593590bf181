/*
 * Test component built around a list with add and sub buttons, a background and a graph, each
 * field bound to a fixed child index once the component is built from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestListMainNode : GComponent
    {
        public GImage m_background;
        public GList m_list;
        public GGraph m_n1;
        public GButton m_add;
        public GButton m_sub;
        public const string URL = "ui://rflanoihjxeg5h";

        public UI_TestListMainNode()
        {
        }

        public static UI_TestListMainNode CreateInstance()
        {
            return (UI_TestListMainNode)UIPackage.CreateObject("Desc_TestUI", "TestListMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Children exist only after this base call, so it has to come before the indexed
            // lookups.
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_list = (GList)this.GetChildAt(1);
            this.m_n1 = (GGraph)this.GetChildAt(2);
            this.m_add = (GButton)this.GetChildAt(3);
            this.m_sub = (GButton)this.GetChildAt(4);
        }
    }
}
