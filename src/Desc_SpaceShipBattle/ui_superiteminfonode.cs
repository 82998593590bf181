/*
 * Exposes the single text child of the SuperItemInfoNode package component as m_title, filled in
 * when FairyGUI builds the component from its XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShipBattle
{
    public class UI_SuperItemInfoNode : GComponent
    {
        public GTextField m_title;
        public const string URL = "ui://dwsl3hiws32dz";

        public UI_SuperItemInfoNode()
        {
        }

        public static UI_SuperItemInfoNode CreateInstance()
        {
            return (UI_SuperItemInfoNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "SuperItemInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Index 0 must hold a text field; if the editor reorders the children, this cast
            // throws.
            this.m_title = (GTextField)this.GetChildAt(0);
        }
    }
}
