/*
 * Typed handle on the Desc_Fosterage UnlockSlotButton, a GButton subclass that caches its
 * background, loader, text field and a group by child index after base setup.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_UnlockSlotButton : FairyGUI.GButton
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_title;
        public FairyGUI.GGroup m_n4;
        public const string URL = "ui://za25eug3tcpsd";

        public static UI_UnlockSlotButton CreateInstance()
        {
            return (UI_UnlockSlotButton)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "UnlockSlotButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_icon = (FairyGUI.GLoader)this.GetChildAt(1);
            m_title = (FairyGUI.GTextField)this.GetChildAt(2);
            // A GGroup is itself an entry in the child list, so it takes index 3, after the three
            // elements before it.
            m_n4 = (FairyGUI.GGroup)this.GetChildAt(3);
        }
    }
}
