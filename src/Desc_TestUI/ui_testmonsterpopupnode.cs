/*
 * Test popup component holding two lists, a title label, a close button and a background, bound by
 * child index after FairyGUI builds it from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestMonsterPopupNode : GComponent
    {
        public GImage m_background;
        public GList m_monsterListNode;
        public GButton m_closeButton;
        public GTextField m_titleLabel;
        public GList m_listNode;
        public const string URL = "ui://rflanoih88b557";

        public UI_TestMonsterPopupNode()
        {
        }

        public static UI_TestMonsterPopupNode CreateInstance()
        {
            return (UI_TestMonsterPopupNode)UIPackage.CreateObject("Desc_TestUI", "TestMonsterPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_monsterListNode = (GList)this.GetChildAt(1);
            this.m_closeButton = (GButton)this.GetChildAt(2);
            this.m_titleLabel = (GTextField)this.GetChildAt(3);
            // The second list sits after the title at index 4; the two lists are separate fields
            // and are not linked here.
            this.m_listNode = (GList)this.GetChildAt(4);
        }
    }
}
