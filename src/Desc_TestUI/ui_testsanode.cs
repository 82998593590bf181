/*
 * Component whose single graph child is exposed as m_sa once FairyGUI has built it from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestSaNode : GComponent
    {
        public GGraph m_sa;
        public const string URL = "ui://rflanoihpy6f59";

        public UI_TestSaNode()
        {
        }

        public static UI_TestSaNode CreateInstance()
        {
            return (UI_TestSaNode)UIPackage.CreateObject("Desc_TestUI", "TestSaNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Index 0 must be a graph; any other object type there makes the cast throw.
            this.m_sa = (GGraph)this.GetChildAt(0);
        }
    }
}
