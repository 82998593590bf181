/*
 * Exposes the status controller and three loaders of RibbonTitleNode; the loaders are bound by
 * child indices 0 to 2, and the controller is the component's first controller.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_RibbonTitleNode : GComponent
    {
        public Controller m_status;
        public GLoader m_n0;
        public GLoader m_n1;
        public GLoader m_n2;
        public const string URL = "ui://smzg7y45en4s1";

        public UI_RibbonTitleNode()
        {
        }

        public static UI_RibbonTitleNode CreateInstance()
        {
            return (UI_RibbonTitleNode)UIPackage.CreateObject("Desc_SplitUI", "RibbonTitleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Controllers are indexed separately from children, so index 0 here is unrelated to
            // the child at index 0.
            this.m_status = this.GetControllerAt(0);
            this.m_n0 = (GLoader)this.GetChildAt(0);
            this.m_n1 = (GLoader)this.GetChildAt(1);
            this.m_n2 = (GLoader)this.GetChildAt(2);
        }
    }
}
