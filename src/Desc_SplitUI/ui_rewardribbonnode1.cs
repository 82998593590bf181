/*
 * Exposes the three image children of RewardRibbonNode1 as m_n0 to m_n2, matching child indices 0
 * to 2 in display order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SplitUI
{
    public class UI_RewardRibbonNode1 : GComponent
    {
        public GImage m_n0;
        public GImage m_n1;
        public GImage m_n2;
        public const string URL = "ui://smzg7y45ri7w5";

        public UI_RewardRibbonNode1()
        {
        }

        public static UI_RewardRibbonNode1 CreateInstance()
        {
            return (UI_RewardRibbonNode1)UIPackage.CreateObject("Desc_SplitUI", "RewardRibbonNode1");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must come first, because the base call creates the children that the indexed lookups
            // below read.
            base.ConstructFromXML(xml);
            
            this.m_n0 = (GImage)this.GetChildAt(0);
            this.m_n1 = (GImage)this.GetChildAt(1);
            this.m_n2 = (GImage)this.GetChildAt(2);
        }
    }
}
