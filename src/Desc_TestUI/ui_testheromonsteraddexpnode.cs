/*
 * Test dialog component that exposes an icon button, an input field, level and experience labels,
 * and close and OK buttons, all bound from child indices 0 to 9 after construction from XML;
 * changing the child order in the editor breaks these casts.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestHeroMonsterAddExpNode : GComponent
    {
        public GImage m_background;
        public GButton m_iconNode;
        public GButton m_okButton;
        public GImage m_inputBg;
        public GImage m_inputBg1;
        public GTextInput m_inputLabel;
        public GTextField m_levelLabel;
        public GTextField m_expLabel;
        public GGroup m_n10;
        public GButton m_closeButton;
        public const string URL = "ui://rflanoih88b558";

        public UI_TestHeroMonsterAddExpNode()
        {
        }

        public static UI_TestHeroMonsterAddExpNode CreateInstance()
        {
            return (UI_TestHeroMonsterAddExpNode)UIPackage.CreateObject("Desc_TestUI", "TestHeroMonsterAddExpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            // The icon node is cast to GButton, so child 1 must be a button-type component in the
            // package.
            this.m_iconNode = (GButton)this.GetChildAt(1);
            this.m_okButton = (GButton)this.GetChildAt(2);
            this.m_inputBg = (GImage)this.GetChildAt(3);
            this.m_inputBg1 = (GImage)this.GetChildAt(4);
            this.m_inputLabel = (GTextInput)this.GetChildAt(5);
            this.m_levelLabel = (GTextField)this.GetChildAt(6);
            this.m_expLabel = (GTextField)this.GetChildAt(7);
            // The group at index 8 comes before the close button, which is the last child.
            this.m_n10 = (GGroup)this.GetChildAt(8);
            this.m_closeButton = (GButton)this.GetChildAt(9);
        }
    }
}
