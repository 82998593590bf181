/*
 * Test dialog component whose ten children, including a text input and a group, are bound to typed
 * fields by child index once FairyGUI has built it from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestCopyDataNode : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public GImage m_background_2;
        public GComponent m_background1;
        public GButton m_okButton;
        public GTextField m_n7;
        public GImage m_inputBg;
        public GImage m_inputBg1;
        public GTextInput m_inputLabel;
        public GGroup m_ground;
        public const string URL = "ui://rflanoihj5ul5g";

        public UI_TestCopyDataNode()
        {
        }

        public static UI_TestCopyDataNode CreateInstance()
        {
            return (UI_TestCopyDataNode)UIPackage.CreateObject("Desc_TestUI", "TestCopyDataNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_closeButton = (GButton)this.GetChildAt(1);
            this.m_background_2 = (GImage)this.GetChildAt(2);
            // Child 3 is read as a plain GComponent, so it needs no registered custom class.
            this.m_background1 = (GComponent)this.GetChildAt(3);
            this.m_okButton = (GButton)this.GetChildAt(4);
            this.m_n7 = (GTextField)this.GetChildAt(5);
            this.m_inputBg = (GImage)this.GetChildAt(6);
            this.m_inputBg1 = (GImage)this.GetChildAt(7);
            this.m_inputLabel = (GTextInput)this.GetChildAt(8);
            // Groups take a slot in the child list like other objects, so the group sits at index
            // 9, after the input.
            this.m_ground = (GGroup)this.GetChildAt(9);
        }
    }
}
