/*
 * Test main component that binds a background, a list and a close button by child indices 0 to 2
 * after being built from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_TestUIMainNode : GComponent
    {
        public GImage m_background;
        public GList m_list;
        public GButton m_closeButton;
        /// <summary>
        /// Same URL that Desc_TestUIBinder.BindAll registers for this class.
        /// </summary>
        public const string URL = "ui://rflanoihfcxg55";

        public UI_TestUIMainNode()
        {
        }

        public static UI_TestUIMainNode CreateInstance()
        {
            return (UI_TestUIMainNode)UIPackage.CreateObject("Desc_TestUI", "TestUIMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_background = (GImage)this.GetChildAt(0);
            this.m_list = (GList)this.GetChildAt(1);
            this.m_closeButton = (GButton)this.GetChildAt(2);
        }
    }
}
