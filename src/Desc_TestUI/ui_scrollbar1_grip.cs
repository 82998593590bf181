/*
 * Button subclass for the scroll bar grip, exposing a controller and three graph shapes taken from
 * child indices 0 to 2 after construction from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_ScrollBar1_grip : GButton
    {
        public Controller m_button;
        public GGraph m_n1;
        public GGraph m_n2;
        public GGraph m_n3;
        /// <summary>
        /// Same URL that Desc_TestUIBinder.BindAll registers for this class.
        /// </summary>
        public const string URL = "ui://rflanoihflks5d";

        public UI_ScrollBar1_grip()
        {
        }

        public static UI_ScrollBar1_grip CreateInstance()
        {
            return (UI_ScrollBar1_grip)UIPackage.CreateObject("Desc_TestUI", "ScrollBar1_grip");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Controllers have their own index list, separate from the children read below.
            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (GGraph)this.GetChildAt(0);
            this.m_n2 = (GGraph)this.GetChildAt(1);
            this.m_n3 = (GGraph)this.GetChildAt(2);
        }
    }
}
