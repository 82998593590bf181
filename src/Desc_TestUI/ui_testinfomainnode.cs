/*
 * Test component that binds a background, an info label and a close button from child indices 0 to
 * 2 after being built from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestInfoMainNode : GComponent
    {
        public GImage m_background;
        public GTextField m_infoLabel;
        public GButton m_closeButton;
        public const string URL = "ui://rflanoihi8v15f";

        public UI_TestInfoMainNode()
        {
        }

        public static UI_TestInfoMainNode CreateInstance()
        {
            // Creates the item from the Desc_TestUI package by name; the cast holds only when this
            // class is registered for the item's URL first.
            return (UI_TestInfoMainNode)UIPackage.CreateObject("Desc_TestUI", "TestInfoMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_infoLabel = (GTextField)this.GetChildAt(1);
            this.m_closeButton = (GButton)this.GetChildAt(2);
        }
    }
}
