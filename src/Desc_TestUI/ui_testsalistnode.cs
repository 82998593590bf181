/*
 * Component holding the m_saList list between two graph shapes, bound by child indices 0 to 2;
 * UI_TestAnimationNode embeds it as its child 8.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestSaListNode : GComponent
    {
        public GGraph m_n36;
        public GList m_saList;
        public GGraph m_n35;
        /// <summary>
        /// Same URL that Desc_TestUIBinder.BindAll registers for this class.
        /// </summary>
        public const string URL = "ui://rflanoihpy6f5a";

        public UI_TestSaListNode()
        {
        }

        public static UI_TestSaListNode CreateInstance()
        {
            return (UI_TestSaListNode)UIPackage.CreateObject("Desc_TestUI", "TestSaListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_n36 = (GGraph)this.GetChildAt(0);
            this.m_saList = (GList)this.GetChildAt(1);
            this.m_n35 = (GGraph)this.GetChildAt(2);
        }
    }
}
