/*
 * Test component made of six graph shapes and one transition, bound to fields by child index and
 * transition index once the component is built from XML; UI_TestAnimationNode holds an instance of
 * it as its child 1.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestNode1 : GComponent
    {
        public GGraph m_n3;
        public GGraph m_node1;
        public GGraph m_node2;
        public GGraph m_node3;
        public GGraph m_node4;
        public GGraph m_n12;
        public Transition m_t1;
        public const string URL = "ui://rflanoihodgt52";

        public UI_TestNode1()
        {
        }

        public static UI_TestNode1 CreateInstance()
        {
            return (UI_TestNode1)UIPackage.CreateObject("Desc_TestUI", "TestNode1");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_n3 = (GGraph)this.GetChildAt(0);
            this.m_node1 = (GGraph)this.GetChildAt(1);
            this.m_node2 = (GGraph)this.GetChildAt(2);
            this.m_node3 = (GGraph)this.GetChildAt(3);
            this.m_node4 = (GGraph)this.GetChildAt(4);
            this.m_n12 = (GGraph)this.GetChildAt(5);
            // Transitions are indexed on their own, so index 0 is the component's first transition
            // whatever the child order.
            this.m_t1 = this.GetTransitionAt(0);
        }
    }
}
