/*
 * Test screen component that gathers its nine children, two of them nested custom components, and
 * its first transition into typed fields. The fields are filled by position in ConstructFromXML,
 * so the editor's child order must match the indices below.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestAnimationNode : GComponent
    {
        public GImage m_background;
        public UI_TestNode1 m_node;
        public GButton m_startButton1;
        public GButton m_startButton2;
        public GTextField m_title;
        public GButton m_startButton3;
        public GButton m_closeButton;
        public GLoader m_testIcon;
        public UI_TestSaListNode m_testListNode;
        public Transition m_t0;
        public const string URL = "ui://rflanoihodgt51";

        public UI_TestAnimationNode()
        {
        }

        public static UI_TestAnimationNode CreateInstance()
        {
            return (UI_TestAnimationNode)UIPackage.CreateObject("Desc_TestUI", "TestAnimationNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            // This cast and the one at index 8 need UI_TestNode1 and UI_TestSaListNode registered
            // with the factory before this component is built; otherwise those children are plain
            // components and the cast throws.
            this.m_node = (UI_TestNode1)this.GetChildAt(1);
            this.m_startButton1 = (GButton)this.GetChildAt(2);
            this.m_startButton2 = (GButton)this.GetChildAt(3);
            this.m_title = (GTextField)this.GetChildAt(4);
            this.m_startButton3 = (GButton)this.GetChildAt(5);
            this.m_closeButton = (GButton)this.GetChildAt(6);
            this.m_testIcon = (GLoader)this.GetChildAt(7);
            this.m_testListNode = (UI_TestSaListNode)this.GetChildAt(8);
            // Transitions are indexed apart from children, so this takes the component's first
            // transition.
            this.m_t0 = this.GetTransitionAt(0);
        }
    }
}
