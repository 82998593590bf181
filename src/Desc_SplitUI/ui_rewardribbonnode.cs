/*
 * Exposes the single image child of RewardRibbonNode as m_n3, set when the component is built from
 * XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_RewardRibbonNode : GComponent
    {
        public GImage m_n3;
        /// <summary>
        /// Same URL that Desc_SplitUIBinder.BindAll registers for this class.
        /// </summary>
        public const string URL = "ui://smzg7y45g4t32";

        public UI_RewardRibbonNode()
        {
        }

        public static UI_RewardRibbonNode CreateInstance()
        {
            return (UI_RewardRibbonNode)UIPackage.CreateObject("Desc_SplitUI", "RewardRibbonNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            this.m_n3 = (GImage)this.GetChildAt(0);
        }
    }
}
