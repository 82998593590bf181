/*
 * Component pairing a background image, an icon loader and a title label for a super item use
 * entry, bound by child position after FairyGUI builds it from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShipBattle
{
    public class UI_SuperItemUseNode : GComponent
    {
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_title;
        public const string URL = "ui://dwsl3hiws32d10";

        public UI_SuperItemUseNode()
        {
        }

        public static UI_SuperItemUseNode CreateInstance()
        {
            return (UI_SuperItemUseNode)UIPackage.CreateObject("Desc_SpaceShipBattle", "SuperItemUseNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Children exist only after the base call, so the lookups below must follow it.
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_icon = (GLoader)this.GetChildAt(1);
            this.m_title = (GTextField)this.GetChildAt(2);
        }
    }
}
