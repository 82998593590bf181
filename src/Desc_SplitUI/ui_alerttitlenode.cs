/*
 * Gives typed access to the one image child of the AlertTitleNode component, stored in m_n12 once
 * the component is built.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_AlertTitleNode : GComponent
    {
        public GImage m_n12;
        /// <summary>
        /// Same URL that Desc_SplitUIBinder.BindAll registers for this class.
        /// </summary>
        public const string URL = "ui://smzg7y45rhd56";

        public UI_AlertTitleNode()
        {
        }

        public static UI_AlertTitleNode CreateInstance()
        {
            return (UI_AlertTitleNode)UIPackage.CreateObject("Desc_SplitUI", "AlertTitleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_n12 = (GImage)this.GetChildAt(0);
        }
    }
}
