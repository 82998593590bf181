/*
 * Typed handle on the Desc_Fosterage VisitRewardButton, a GButton subclass that caches its two
 * images by child index.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_VisitRewardButton : FairyGUI.GButton
    {
        public FairyGUI.GImage m_n1;
        public FairyGUI.GImage m_n0;
        public const string URL = "ui://za25eug3tcpsg";

        public static UI_VisitRewardButton CreateInstance()
        {
            return (UI_VisitRewardButton)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "VisitRewardButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The field names do not follow index order: m_n1 is child 0 and m_n0 is child 1.
            m_n1 = (FairyGUI.GImage)this.GetChildAt(0);
            m_n0 = (FairyGUI.GImage)this.GetChildAt(1);
        }
    }
}
