/*
 * Binds the two image children of SpeechBubbleTopNode as m_n0 and m_n1 by position after the
 * component is constructed from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_SpeechBubbleTopNode : GComponent
    {
        public GImage m_n0;
        public GImage m_n1;
        public const string URL = "ui://smzg7y45tley3";

        public UI_SpeechBubbleTopNode()
        {
        }

        public static UI_SpeechBubbleTopNode CreateInstance()
        {
            return (UI_SpeechBubbleTopNode)UIPackage.CreateObject("Desc_SplitUI", "SpeechBubbleTopNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Calls the base first so that the children exist before GetChildAt reads them.
            base.ConstructFromXML(xml);
            
            this.m_n0 = (GImage)this.GetChildAt(0);
            this.m_n1 = (GImage)this.GetChildAt(1);
        }
    }
}
