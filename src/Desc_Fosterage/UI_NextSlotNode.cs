/*
 * Typed handle on the Desc_Fosterage NextSlotNode component that exposes its two children, an
 * image and a text field, by index.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_NextSlotNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage m_n0;
        public FairyGUI.GTextField m_title;
        public const string URL = "ui://za25eug3mfbyp";

        public static UI_NextSlotNode CreateInstance()
        {
            return (UI_NextSlotNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "NextSlotNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Each cast throws if the child at that index is of a different type, so the child
            // order in the package has to match.
            m_n0 = (FairyGUI.GImage)this.GetChildAt(0);
            m_title = (FairyGUI.GTextField)this.GetChildAt(1);
        }
    }
}
