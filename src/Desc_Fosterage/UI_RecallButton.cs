/*
 * Typed handle on the Desc_Fosterage RecallButton, a GButton subclass whose two children, an image
 * and a text field, are cached by index once the base button setup has run.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_RecallButton : FairyGUI.GButton
    {
        public FairyGUI.GImage m_n0;
        public FairyGUI.GTextField m_title;
        public const string URL = "ui://za25eug3mfbyo";

        public static UI_RecallButton CreateInstance()
        {
            return (UI_RecallButton)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "RecallButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_n0 = (FairyGUI.GImage)this.GetChildAt(0);
            m_title = (FairyGUI.GTextField)this.GetChildAt(1);
        }
    }
}
