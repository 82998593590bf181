/*
 * Binds the arrow and background images of the PopupMenu component by child position, so the
 * editor order must keep the arrow first and the background second.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_PopupMenu : GComponent
    {
        public GImage m_arrow;
        public GImage m_background;
        public const string URL = "ui://smzg7y45beeo4";

        public UI_PopupMenu()
        {
        }

        public static UI_PopupMenu CreateInstance()
        {
            // Creates the item by package and resource name; the package must already be loaded
            // for this to succeed.
            return (UI_PopupMenu)UIPackage.CreateObject("Desc_SplitUI", "PopupMenu");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_arrow = (GImage)this.GetChildAt(0);
            this.m_background = (GImage)this.GetChildAt(1);
        }
    }
}
