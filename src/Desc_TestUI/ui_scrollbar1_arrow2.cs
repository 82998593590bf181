/*
 * Button subclass for the second scroll bar arrow, holding a button controller plus three graph
 * children at indices 0 to 2, bound once the base has built the component.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_TestUI
{
    public class UI_ScrollBar1_arrow2 : GButton
    {
        public Controller m_button;
        public GGraph m_n1;
        public GGraph m_n2;
        public GGraph m_n3;
        public const string URL = "ui://rflanoihflks5c";

        public UI_ScrollBar1_arrow2()
        {
        }

        public static UI_ScrollBar1_arrow2 CreateInstance()
        {
            // The cast succeeds only when Desc_TestUIBinder.BindAll has mapped this item's URL to
            // this class before creation.
            return (UI_ScrollBar1_arrow2)UIPackage.CreateObject("Desc_TestUI", "ScrollBar1_arrow2");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_button = this.GetControllerAt(0);
            this.m_n1 = (GGraph)this.GetChildAt(0);
            this.m_n2 = (GGraph)this.GetChildAt(1);
            this.m_n3 = (GGraph)this.GetChildAt(2);
        }
    }
}
